/*
 * Backs the wizard's information page, which holds no state of its own: its only action is Next,
 * which raises NextClickedHandler on the main thread.
 */
using System;
using System.Windows.Input;
using WildlifeCamera.Helper;

namespace WildlifeCamera.ViewModels.Bluetooth
{
    /// <summary>
    /// Information page of the add wizard.
    /// </summary>
    public class BluetoothAddStep1ViewModel : PairingViewModelBase
    {
        #region *** Events ***

        public event EventHandler NextClickedHandler;

        #endregion

        #region *** Constructors ***

        public BluetoothAddStep1ViewModel()
        {
            // The event's delegate is passed as it is at this moment; with no subscriber, nothing
            // happens.
            NextPageCommand = new ThrottledCommand(() => RaiseOnMainThread(NextClickedHandler));
        }

        #endregion

        #region *** Commands ***

        public ICommand NextPageCommand { get; }

        #endregion
    }
}
