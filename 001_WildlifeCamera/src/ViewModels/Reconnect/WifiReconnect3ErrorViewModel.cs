using System;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.ViewModels.Bluetooth;

namespace WildlifeCamera.ViewModels.Reconnect
{
    /// <summary>
    /// Error page of the WiFi reconnect; the button opens the device page without a
    /// connection.
    /// </summary>
    public class WifiReconnect3ErrorViewModel : ConnectionErrorViewModelBase
    {
        #region *** Events ***

        public event EventHandler OnEnterDevicePage;

        #endregion

        #region *** Constructors ***

        public WifiReconnect3ErrorViewModel()
        {
            EnterDevicePageCommand = new ThrottledCommand(() => RaiseOnMainThread(OnEnterDevicePage));
        }

        #endregion

        #region *** Properties ***

        public int DeviceId { get; set; }

        #endregion

        #region *** Commands ***

        public ICommand EnterDevicePageCommand { get; }

        #endregion
    }
}
