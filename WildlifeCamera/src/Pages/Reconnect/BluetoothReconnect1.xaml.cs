/*
 * A page that receives a known device's id, MAC, name, GUID and password, stores them on _vm and
 * then reacts to three events raised by _vm. Back pops to the root page, and cancel opens the
 * device page for the same id. A result event pushes the next step: one of two Wi-Fi pages on
 * success, chosen by whether auto-connect is possible, or an error page otherwise.
 */
using System;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Reconnect
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothReconnect1 : BaseContentPage
    {
        public BluetoothReconnect1(int deviceId, byte[] deviceMac, string deviceName, string deviceGuid, string password)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            // These checks run after InitializeComponent, so a null argument throws only after the
            // view is built; deviceId is an int and is not checked.
            if (deviceMac == null)
            {
                throw new ArgumentNullException(nameof(deviceMac), "DeviceMac cannot be NULL");
            }
            if (deviceName == null)
            {
                throw new ArgumentNullException(nameof(deviceName), "DeviceName cannot be NULL");
            }
            if (deviceGuid == null)
            {
                throw new ArgumentNullException(nameof(deviceGuid), "DeviceGuid cannot be NULL");
            }
            if (password == null)
            {
                throw new ArgumentNullException(nameof(password), "Password cannot be NULL");
            }

            // The handlers below read these values back from _vm rather than from the constructor
            // parameters.
            this._vm.DeviceId = deviceId;
            this._vm.DeviceMac = deviceMac;
            this._vm.DeviceGuid = deviceGuid;
            this._vm.DeviceName = deviceName;
            this._vm.Password = password;
            this._vm.BackButtonClickedHandler += this.ExecuteBackButton;
            this._vm.CancelClickedHandler += this.EnterDevicePage;
            this._vm.ResultPageEvent += this.ShowResultPageAsync;
        }

        /// <summary>
        /// Any exception from PopToRootAsync is caught here, since nothing awaits an async void
        /// event handler.
        /// </summary>
        private async void ExecuteBackButton(object sender, EventArgs e)
        {
            try
            {
                await this.Navigation.PopToRootAsync();
            }
            catch (Exception)
            {
                //Ignore Errors
            }
        }

        private void EnterDevicePage(object sender, EventArgs e)
        {
            this.ResetRootAndAddNewPage(new DevicePage(this._vm.DeviceId));
        }

        private async void ShowResultPageAsync(object sender, ResultEventArgs args)
        {
            BaseContentPage page;
            // Every code other than ResultOk leads to the error page, which receives the whole
            // args object.
            if (args.ResultCode == ErrorCodes.ResultOk)
            {
                // Both Wi-Fi pages get the same five values; only this check decides between them.
                if (WifiHelper.Instance.CanAutoConnect())
                {
                    page = new WifiReconnect2(this._vm.DeviceName, this._vm.DeviceId, this._vm.Password, this._vm.DeviceMac, this._vm.DeviceGuid);
                }
                else
                {
                    page = new WifiReconnect1(this._vm.DeviceName, this._vm.DeviceId, this._vm.Password, this._vm.DeviceMac, this._vm.DeviceGuid);
                }
            }
            else
            {
                page = new BluetoothReconnect2Error(this._vm.DeviceId, args);
            }
            await this.Navigation.PushAsync(page);
        }
    }
}
