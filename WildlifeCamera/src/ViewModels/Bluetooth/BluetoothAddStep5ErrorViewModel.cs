using System;
using System.Windows.Input;
using WildlifeCamera.Helper;

namespace WildlifeCamera.ViewModels.Bluetooth
{
    /// <summary>
    /// Error page of the Bluetooth part; the button starts the wizard again.
    /// </summary>
    public class BluetoothAddStep5ErrorViewModel : ConnectionErrorViewModelBase
    {
        #region *** Events ***

        public event EventHandler OnBackToRootPage;

        #endregion

        #region *** Constructors ***

        public BluetoothAddStep5ErrorViewModel()
        {
            BackToRootPageCommand = new ThrottledCommand(() => RaiseOnMainThread(OnBackToRootPage));
        }

        #endregion

        #region *** Commands ***

        public ICommand BackToRootPageCommand { get; }

        #endregion
    }
}
