/*
 * Runs the first Wi-Fi reconnect step for a device. The constructor rejects null arguments, copies
 * them into _vm and wires three _vm events to this page: Next opens the system Wi-Fi settings,
 * Back pops to the navigation root, and the result event picks the follow-up page from the
 * reported code.
 */
using System;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Reconnect
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiReconnect1 : BaseContentPage
    {
        public WifiReconnect1(string deviceName, int deviceId, string password, byte[] macAddress, string deviceGuid)
        {
            // deviceId is an int, so only the four reference arguments can be null; each is
            // checked before InitializeComponent runs.
            if (deviceName == null)
            {
                throw new ArgumentNullException(nameof(deviceName), "Device name cannot be NULL");
            }

            if (password == null)
            {
                throw new ArgumentNullException(nameof(password), "Password cannot be NULL");
            }

            if (macAddress == null)
            {
                throw new ArgumentNullException(nameof(macAddress), "MacAddress cannot be NULL");
            }
            if (deviceGuid == null)
            {
                throw new ArgumentNullException(nameof(deviceGuid), "DeviceGuid cannot be NULL");
            }
            InitializeComponent();

            // Pages pushed after this one show an empty title on their back button.
            NavigationPage.SetBackButtonTitle(this, "");

            _vm.Ssid = deviceName;
            _vm.DeviceId = deviceId;
            _vm.Password = password;
            _vm.MacAddress = macAddress;
            _vm.DeviceGuid = deviceGuid;

            _vm.BackButtonClickedHandler += ExecuteBackButtonAsync;
            _vm.NextClickedHandler += OpenSystemSettings;
            _vm.ResultPageEvent += ShowResultPageAsync;
        }

        private void OpenSystemSettings(object sender, EventArgs e)
        {
            WifiHelper.Instance.OpenWifiSettings();
        }

        private async void ExecuteBackButtonAsync(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

        private async void ShowResultPageAsync(object sender, ResultEventArgs args)
        {
            // Only ResultOk leads to DevicePage; every other code shows WifiReconnect3Error, which
            // receives the same args.
            if (args.ResultCode == ErrorCodes.ResultOk)
            {
                ResetRootAndAddNewPage(new DevicePage(_vm.DeviceId));
            }
            else
            {
                await Navigation.PushAsync(new WifiReconnect3Error(_vm.DeviceId, args));
            }
        }
    }
}
