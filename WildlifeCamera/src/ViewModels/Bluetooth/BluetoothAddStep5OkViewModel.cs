/*
 * Backs the success page of the Bluetooth part. It holds the camera's name, password, MAC bytes
 * and GUID for the next step, and Next raises NextClickedHandler on the main thread.
 */
using System;
using System.Windows.Input;
using WildlifeCamera.Helper;

namespace WildlifeCamera.ViewModels.Bluetooth
{
    /// <summary>
    /// Success page of the Bluetooth part; carries the camera's data on to the WiFi part.
    /// </summary>
    public class BluetoothAddStep5OkViewModel : PairingViewModelBase
    {
        #region *** Events ***

        public event EventHandler NextClickedHandler;

        #endregion

        #region *** Constructors ***

        public BluetoothAddStep5OkViewModel()
        {
            NextPageCommand = new ThrottledCommand(() => RaiseOnMainThread(NextClickedHandler));
        }

        #endregion

        #region *** Properties ***

        /// <summary>
        /// These properties have no change notification, so values set after the page has bound are
        /// not shown.
        /// </summary>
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
