using System;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.ViewModels.Bluetooth;

namespace WildlifeCamera.ViewModels.Wifi
{
    /// <summary>
    /// First page of the WiFi part: the next page joins the camera's WiFi automatically when the
    /// phone can, otherwise the user joins it by hand.
    /// </summary>
    public class WifiAddStep1ViewModel : PairingViewModelBase
    {
        #region *** Events ***

        public event EventHandler<WifiAutoConnectEventArgs> NextClickedHandler;

        #endregion

        #region *** Constructors ***

        public WifiAddStep1ViewModel()
        {
            NextPageCommand = new ThrottledCommand(() =>
                RaiseOnMainThread(NextClickedHandler, new WifiAutoConnectEventArgs(WifiHelper.Instance.CanAutoConnect())));
        }

        #endregion

        #region *** Properties ***

        public string DeviceName { get; set; }

        public string Password { get; set; }

        public byte[] MacAddress { get; set; }

        public string DeviceGuid { get; set; }

        #endregion

        #region *** Commands ***

        public ICommand NextPageCommand { get; }

        #endregion
    }
}
