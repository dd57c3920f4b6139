/*
 * Third step of adding a Bluetooth device: stores the given device on the view model and, when it
 * signals next, pushes step four with the device and password.
 */
using System;
using Plugin.BLE.Abstractions.Contracts;
using WildlifeCamera.ViewModels.Bluetooth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Bluetooth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothAddStep3 : BaseContentPage
    {
        public BluetoothAddStep3(IDevice device)
        {
            // Rejects null up front so step four never gets a null device.
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device), "Device cannot be NULL");
            }

            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            _vm.SelectedDevice = device;
            _vm.NextClickedHandler += OpenNextPageAsync;
        }   

        private async void OpenNextPageAsync(object sender, EventArgs e)
        {
            // Password is read at click time, so it reflects the latest value.
            var page = new BluetoothAddStep4(_vm.SelectedDevice, _vm.Password);
            await Navigation.PushAsync(page);
        }
    }
}
