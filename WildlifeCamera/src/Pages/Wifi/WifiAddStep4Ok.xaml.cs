/*
 * Requires a device name, password, MAC bytes and device identifier, and copies them into the view
 * model. It then subscribes to two view model events, and both of them return to the root of the
 * navigation stack.
 */
using System;
using WildlifeCamera.Pages;
using WildlifeCamera.ViewModels.Wifi;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Wifi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiAddStep4Ok : BaseContentPage
    {
        public WifiAddStep4Ok(string deviceName, string password, byte[] macAddress, string deviceGuid)
        {
            // All four arguments are checked before InitializeComponent, so a null argument throws
            // ArgumentNullException before the page is built.
            if (deviceName == null)
                throw new ArgumentNullException(nameof(deviceName), "Device name cannot be NULL");
            if (password == null)
                throw new ArgumentNullException(nameof(password), "Password cannot be NULL");
            if (macAddress == null)
                throw new ArgumentNullException(nameof(macAddress), "MacAddress cannot be NULL");
            if (deviceGuid == null)
                throw new ArgumentNullException(nameof(deviceGuid), "DeviceGuid cannot be NULL");
            
            InitializeComponent();
            
            // The empty string means a page pushed on top of this one shows no title text on its
            // back button.
            NavigationPage.SetBackButtonTitle(this, "");

            _vm.DeviceName = deviceName;
            _vm.Password = password;
            _vm.MacAddress = macAddress;
            _vm.DeviceGuid = deviceGuid;
            // Both handlers call PopToRootAsync, so the back action and the start-page action end
            // on the same page.
            _vm.BackButtonClickedHandler += ExecuteBackButtonAsync;
            _vm.OnNavigateStartPage += NavigateStartPage;
        }

        /// <summary>
        /// As an async void event handler, it sends any exception from PopToRootAsync nowhere back
        /// to the view model that raised the event.
        /// </summary>
        private async void ExecuteBackButtonAsync(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

        private async void NavigateStartPage(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }
    }
}
