/*
 * Takes four device values, rejects any null, stores them on _vm, and hooks two events from it:
 * back returns to the navigation root, while next opens WifiAddStep1 with the four values read
 * back from _vm.
 */
using System;
using WildlifeCamera.Pages.Wifi;
using WildlifeCamera.ViewModels.Bluetooth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Bluetooth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothAddStep5Ok : BaseContentPage
    {
        public BluetoothAddStep5Ok(string deviceName, string password, byte[] macAddress, string deviceGuid)
        {
            // All four checks run before InitializeComponent, so a null argument throws before any
            // UI is built or any handler is attached.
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
            // An empty title means pages pushed after this one show a back button with no text.
            NavigationPage.SetBackButtonTitle(this, "");

            _vm.DeviceName = deviceName;
            _vm.Password = password;
            _vm.MacAddress = macAddress;
            _vm.DeviceGuid = deviceGuid;

            _vm.BackButtonClickedHandler += ExecuteBackButton;
            _vm.NextClickedHandler += OpenNextPageAsync;
        }

        private async void ExecuteBackButton(object sender, EventArgs eventArgs)
        {
            // Removes every page above the root from the stack at once, rather than only this one.
            await Navigation.PopToRootAsync();
        }

        private async void OpenNextPageAsync(object sender, EventArgs e)
        {
            // Values come from _vm rather than from the constructor arguments.
            var page = new WifiAddStep1(_vm.DeviceName, _vm.Password, _vm.MacAddress, _vm.DeviceGuid);

            await Navigation.PushAsync(page);
        }
    }
}
