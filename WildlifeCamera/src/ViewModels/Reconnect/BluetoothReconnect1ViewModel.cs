using System;
using System.Threading.Tasks;
using WildlifeCamera.Models;
using WildlifeCamera.ViewModels.Bluetooth;

namespace WildlifeCamera.ViewModels.Reconnect
{
    /// <summary>
    /// First reconnect page: runs the BLE connect sequence against the stored camera, found again
    /// by its GUID, with its stored password. The button skips to the device page.
    /// </summary>
    public class BluetoothReconnect1ViewModel : BleConnectViewModelBase
    {
        #region *** Properties ***

        public int DeviceId { get; set; }

        public byte[] DeviceMac { get; set; }

        public string DeviceGuid { get; set; }

        public string DeviceName { get; set; }

        #endregion

        #region *** Private and Protected Methods ***

        protected override Task<ResultEventArgs> ConnectAsync(IProgress<double> progress)
        {
            return ConnectHelper.ConnectAndEnableWifiAsync(Guid.Parse(DeviceGuid), Password, progress);
        }

        #endregion
    }
}
