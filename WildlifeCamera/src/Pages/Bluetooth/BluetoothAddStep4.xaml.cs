/*
 * Final step of adding a Bluetooth camera: it takes a chosen BLE device and a password, checks
 * both, and hands them to the page's view model. It then listens to three view model events. Back
 * and cancel return to the root page, and a result event opens either the success or the error
 * page.
 */
using Plugin.BLE.Abstractions.Contracts;
using System;
using WildlifeCamera.Models;
using WildlifeCamera.ViewModels.Bluetooth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Bluetooth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothAddStep4 : BaseContentPage
    {
        public BluetoothAddStep4(IDevice device, string password)
        {
            // Both checks run before InitializeComponent, so the page is never built with a
            // missing device or password.
            if (device == null) {
                throw new ArgumentNullException(nameof(device), "Device cannot be NULL");
            }

            if (password == null) {
                throw new ArgumentNullException(nameof(password), "Password cannot be NULL");
            }

            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            _vm.SelectedBleDevice = new BleDevice(device);
            _vm.Password = password;
            // Back and cancel both pop to the root, so the whole add flow is left rather than
            // going back one step.
            _vm.BackButtonClickedHandler += ExecuteBackButton;
            _vm.CancelClickedHandler += GoBackRootPageAsync;
            _vm.ResultPageEvent += ShowResultPageAsync;
        }

        private async void GoBackRootPageAsync(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

        private async void ExecuteBackButton(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

        private async void ShowResultPageAsync(object sender, ResultEventArgs args)
        {
            BaseContentPage page;

            // Only ResultOk leads to the success page, which gets the device name, the password,
            // the MAC and the Id as a string; any other code passes the full args to the error
            // page.
            if (args.ResultCode == ErrorCodes.ResultOk) {
                page = new BluetoothAddStep5Ok(
                    _vm.SelectedBleDevice.Device.Name,
                    _vm.Password,
                    _vm.SelectedBleDevice.DeviceMac,
                    _vm.SelectedBleDevice.Device.Id.ToString());

            } else {
                page = new BluetoothAddStep5Error(args);
            }
            // The result page is pushed on top, so this step stays on the navigation stack beneath
            // it.
            await Navigation.PushAsync(page);
        }
    }
}
