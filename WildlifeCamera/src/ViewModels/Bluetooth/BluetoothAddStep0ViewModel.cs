/*
 * Runs the first page of the add wizard. When the page appears, it refreshes the Bluetooth state
 * and asks the platform to switch Bluetooth on if it is off. The Next button raises
 * NextClickedHandler on the main thread so the page can navigate.
 */
using System;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Interfaces.Native;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels.Bluetooth
{
    /// <summary>
    /// First page of the add wizard: switches Bluetooth on when it is off.
    /// </summary>
    public class BluetoothAddStep0ViewModel : PairingViewModelBase
    {
        #region *** Events ***

        public event EventHandler NextClickedHandler;

        #endregion

        #region *** Constructors ***

        public BluetoothAddStep0ViewModel()
        {
            NextPageCommand = new ThrottledCommand(() => RaiseOnMainThread(NextClickedHandler));
        }

        #endregion

        #region *** Commands ***

        public ICommand NextPageCommand { get; }

        #endregion

        #region *** Private and Protected Methods ***

        protected override async void OnAppearing()
        {
            // This is awaited before IsEnabled is read, so the check sees the refreshed state.
            await BleHelper.Instance.RefreshBluetoothStateAsync();
            if (!BleHelper.Instance.IsEnabled)
            {
                DependencyService.Get<IBluetooth>().EnableBluetooth();
            }
        }

        #endregion
    }
}
