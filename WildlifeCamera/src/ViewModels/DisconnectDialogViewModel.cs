using System;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels
{
    /// <summary>
    /// Asks whether to disconnect from the camera; Yes leaves the camera's WiFi network, whose SSID
    /// is the camera's name, and its Bluetooth connection.
    /// </summary>
    public class DisconnectDialogViewModel : BaseViewModel
    {
        #region *** Constants ***

        /// <summary>
        /// MessagingCenter message sent with the DeviceId once the camera is disconnected; the
        /// device page below the dialog checks its connection again.
        /// </summary>
        public const string DisconnectedMessage = "Disconnected";

        #endregion

        #region *** Events ***

        public event EventHandler OnCloseDialog;

        #endregion

        #region *** Properties ***

        public int DeviceId { get; set; }

        public ICommand YesButtonCommand { get; }
        public ICommand NoButtonCommand { get; }
        public ICommand BackButtonCommand { get; }

        #endregion

        #region *** Constructors ***

        public DisconnectDialogViewModel()
        {
            YesButtonCommand = new ThrottledCommandAsync(DisconnectAsync);
            NoButtonCommand = new ThrottledCommand(CloseDialog);
            BackButtonCommand = NoButtonCommand;
        }

        #endregion

        #region *** Private and Protected Methods ***

        private async Task DisconnectAsync()
        {
            try
            {
                string name;
                using (var db = new DatabaseConnector())
                {
                    name = (await db.GetDeviceByIdAsync(DeviceId)).Settings.DeviceInfos.Name;
                }

                WifiHelper.Instance.DisconnectWifi(WifiHelper.Instance.GetFormattedSSID(name));
                BleHelper.Instance.DisconnectDeviceAsync();
                MessagingCenter.Send(this, DisconnectedMessage, DeviceId);
                CloseDialog();
            }
            catch (Exception ex)
            {
                RaiseError(ex, ErrorCodes.WifiConnect);
            }
        }

        private void CloseDialog()
        {
            RaiseOnMainThread(() => OnCloseDialog?.Invoke(this, EventArgs.Empty));
        }

        #endregion
    }
}
