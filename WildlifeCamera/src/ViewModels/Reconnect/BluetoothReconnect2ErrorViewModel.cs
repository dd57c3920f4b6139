/*
 * Adds a device id and a throttled command that raises OnEnterDevicePage on the main thread to
 * ConnectionErrorViewModelBase. WifiReconnect3ErrorViewModel reuses this class unchanged for the
 * WiFi reconnect.
 */
using System;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.ViewModels.Bluetooth;

namespace WildlifeCamera.ViewModels.Reconnect
{
    /// <summary>
    /// Error page of the Bluetooth reconnect; the button opens the device page without a
    /// connection.
    /// </summary>
    public class BluetoothReconnect2ErrorViewModel : ConnectionErrorViewModelBase
    {
        #region *** Events ***

        public event EventHandler OnEnterDevicePage;

        #endregion

        #region *** Constructors ***

        public BluetoothReconnect2ErrorViewModel()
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
