using System;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.ViewModels.Bluetooth;

namespace WildlifeCamera.ViewModels.Wifi
{
    /// <summary>
    /// Error page of the WiFi part; the button starts the wizard again.
    /// </summary>
    public class WifiAddStep4ErrorViewModel : ConnectionErrorViewModelBase
    {
        #region *** Events ***

        public event EventHandler OnBackToRootPage;

        #endregion

        #region *** Constructors ***

        public WifiAddStep4ErrorViewModel()
        {
            BackToRootPageCommand = new ThrottledCommand(() => RaiseOnMainThread(OnBackToRootPage));
        }

        #endregion

        #region *** Commands ***

        public ICommand BackToRootPageCommand { get; }

        #endregion
    }
}
