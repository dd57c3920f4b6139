using System;
using System.Threading.Tasks;
using WildlifeCamera.Models;

namespace WildlifeCamera.ViewModels.Bluetooth
{
    /// <summary>
    /// Connect page of the add wizard: runs the BLE connect sequence on the device chosen in the
    /// scan with the entered password.
    /// </summary>
    public class BluetoothAddStep4ViewModel : BleConnectViewModelBase
    {
        #region *** Properties ***

        public BleDevice SelectedBleDevice { get; set; }

        #endregion

        #region *** Private and Protected Methods ***

        protected override Task<ResultEventArgs> ConnectAsync(IProgress<double> progress)
        {
            return ConnectHelper.ConnectAndEnableWifiAsync(SelectedBleDevice.Device, Password, progress);
        }

        #endregion
    }
}
