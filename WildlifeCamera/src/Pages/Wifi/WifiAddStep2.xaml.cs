/*
 * Runs the second step of adding a Wi-Fi device: it checks the four device values, hands them to
 * the view model and wires the view model's events to navigation. Back returns to the root page,
 * next opens the system Wi-Fi settings, and the result event pushes either the success page, which
 * gets the same four values, or the error page.
 */
using System;
using WildlifeCamera.ViewModels.Wifi;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Wifi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiAddStep2 : BaseContentPage
    {
        public WifiAddStep2(string deviceName, string password, byte[] macAddress, string deviceGuid) : base()
        {
            // Each check runs before InitializeComponent, so a null argument throws before the
            // page is built or the view model is touched.
            if (deviceName == null) throw new ArgumentNullException(nameof(deviceName), "Device name cannot be NULL");
            if (password == null) throw new ArgumentNullException(nameof(password), "Password cannot be NULL");
            if (macAddress == null) throw new ArgumentNullException(nameof(macAddress), "MacAddress cannot be NULL");
            if (deviceGuid == null) throw new ArgumentNullException(nameof(deviceGuid), "DeviceGuid cannot be NULL");
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            _vm.Ssid = deviceName;
            _vm.Password = password;
            _vm.MacAddress = macAddress;
            _vm.DeviceGuid = deviceGuid;

            _vm.BackButtonClickedHandler += ExecuteBackButtonAsync;

            // Next only opens the system settings and does not navigate; moving on waits for
            // ResultPageEvent.
            _vm.NextClickedHandler += OpenSystemSettings;
            _vm.ResultPageEvent += ShowResultPageAsync;
        }

        private void OpenSystemSettings(object sender, EventArgs e)
        {
            Helper.WifiHelper.Instance.OpenWifiSettings();
        }

        private async void ExecuteBackButtonAsync(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

        private async void ShowResultPageAsync(object sender, Models.ResultEventArgs args)
        {
            BaseContentPage page;
            // Any result code other than ResultOk leads to the error page.
            if (args.ResultCode == Models.ErrorCodes.ResultOk)
            {
                page = new WifiAddStep4Ok(_vm.Ssid, _vm.Password, _vm.MacAddress, _vm.DeviceGuid);
            }
            else
            {
                page = new WifiAddStep4Error(args);
            }
            await Navigation.PushAsync(page);
        }
    }
}
