/*
 * Builds one step of a device Wi‑Fi reconnect wizard: the constructor rejects missing device
 * details, copies them into the view model, then hooks the view model's back, next and result
 * events to navigation. Next and a successful result both open the device page for the same device
 * id, a failed result pushes the error page, and back leaves the wizard for the navigation root.
 */
using System;
using Xamarin.Forms;

using WildlifeCamera.ViewModels.Reconnect;
using WildlifeCamera.Models;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Reconnect
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiReconnect2 : BaseContentPage
    {
        /// <summary>
        /// The four reference arguments are checked before InitializeComponent, so missing input
        /// throws before any XAML is loaded; deviceId is an int and needs no check.
        /// </summary>
        public WifiReconnect2(string deviceName, int deviceId, string password, byte[] macAddress, string deviceGuid)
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
            
            // Set the back button's title text to empty
            NavigationPage.SetBackButtonTitle(this, "");

            // Initialize the view from the parameters
            _vm.Ssid = deviceName;
            _vm.DeviceId = deviceId;
            _vm.Password = password;
            _vm.MacAddress = macAddress;
            _vm.DeviceGuid = deviceGuid;
            
            // These subscriptions are what move the wizard forward; the page itself has no other
            // navigation logic.
            _vm.BackButtonClickedHandler += ExecuteBackButtonAsync;
            _vm.NextClickedHandler += EnterDevicePage;
            _vm.ResultPageEvent += ShowResultPageAsync;
        }

        #region Event responses

        private void EnterDevicePage(object sender, EventArgs e)
        {
            // Replace back button on stack to devices page and add new
            ResetRootAndAddNewPage(new DevicePage(_vm.DeviceId));
        }

        /// <summary>
        /// Pops to the root rather than one page, abandoning every wizard step at once.
        /// </summary>
        private async void ExecuteBackButtonAsync(object sender, EventArgs e)
        {
            // Quit Wizard and Pop back to root
            await Navigation.PopToRootAsync();
        }
        
        /// <summary>
        /// Any code other than ResultOk goes to the error page, which receives the device id and
        /// the full result args.
        /// </summary>
        private async void ShowResultPageAsync(object sender, ResultEventArgs args)
        {
            if (args.ResultCode == ErrorCodes.ResultOk)
            {
                // Replace back button on stack to devices page and add new
                ResetRootAndAddNewPage(new DevicePage(_vm.DeviceId));
            }
            else
            {
                // Show the Error page
                await Navigation.PushAsync(new WifiReconnect3Error(_vm.DeviceId, args));
            }
        }
        #endregion
    }
}
