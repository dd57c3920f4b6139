/*
 * Opens a Wi-Fi setup step for one device: the constructor rejects null inputs, copies the four
 * values into the view model and subscribes to its back and next events. Back returns to the
 * navigation root. Next pushes WifiAddStep3 or WifiAddStep2 depending on whether auto-connect is
 * possible, passing the same four values along.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WildlifeCamera.Models;
using WildlifeCamera.ViewModels.Wifi;

namespace WildlifeCamera.Pages.Wifi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiAddStep1 : BaseContentPage
    {
        public WifiAddStep1(string deviceName, string password, byte[] macAddress, string deviceGuid)
        {

            // Each null check throws before InitializeComponent, so the page is never built with a
            // missing value.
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
            NavigationPage.SetBackButtonTitle(this, "");

            _vm.DeviceName = deviceName;
            _vm.Password = password;
            _vm.MacAddress = macAddress;
            _vm.DeviceGuid = deviceGuid;

            _vm.BackButtonClickedHandler += ExecuteBackButtonAsync;
            _vm.NextClickedHandler += OpenNextPageAsync;
        }

        private async void ExecuteBackButtonAsync(object sender, EventArgs e)
        {
            // Pops every page of the stack back to the root, not only this one.
            await Navigation.PopToRootAsync();
        }

        private async void OpenNextPageAsync(object sender, WifiAutoConnectEventArgs eventArgs)
        {
            BaseContentPage page;

            // When auto-connect is possible WifiAddStep2 is skipped; either page gets the values
            // read from the view model at click time.
            if (eventArgs.CanAutoConnect)
                page = new WifiAddStep3(_vm.DeviceName, _vm.Password, _vm.MacAddress, _vm.DeviceGuid);
            else
                page = new WifiAddStep2(_vm.DeviceName, _vm.Password, _vm.MacAddress, _vm.DeviceGuid);


            await this.Navigation.PushAsync(page);
        }
    }
}
