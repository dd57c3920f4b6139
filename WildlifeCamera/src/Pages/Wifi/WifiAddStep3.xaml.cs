/*
 * Serves as the third step of adding a Wi-Fi device. It passes the device name, password, MAC
 * address and GUID to a view model and reacts to three of its events. Back and next both return to
 * the root page. A result event pushes either a success page carrying the same four values or an
 * error page carrying the event arguments.
 */
using System;
using WildlifeCamera.Models;
using WildlifeCamera.ViewModels.Wifi;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Wifi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiAddStep3 : BaseContentPage
    {
        /// <summary>
        /// All four arguments are required, and a null throws ArgumentNullException before the view
        /// is built.
        /// </summary>
        public WifiAddStep3(string deviceName, string password, byte[] macAddress, string deviceGuid)
        {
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
            // An empty title leaves only the arrow on the back button of pages pushed above this
            // one.
            NavigationPage.SetBackButtonTitle(this, "");

            _vm.Ssid = deviceName;
            _vm.Password = password;
            _vm.MacAddress = macAddress;
            _vm.DeviceGuid = deviceGuid;

            _vm.BackButtonClickedHandler += ExecuteBackButtonAsync;
            _vm.NextClickedHandler += OpenNextPageAsync;
            _vm.ResultPageEvent += ShowResultPageAsync;
        }

        /// <summary>
        /// Next does not advance to step 4; it clears the stack to the root, exactly as back does.
        /// </summary>
        private async void OpenNextPageAsync(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

        private async void ExecuteBackButtonAsync(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

        private async void ShowResultPageAsync(object sender, ResultEventArgs args)
        {
            BaseContentPage page;
            // Only ResultOk leads to the success page, which reuses the values stored on the view
            // model; any other code shows the error page.
            if (args.ResultCode == ErrorCodes.ResultOk)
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
