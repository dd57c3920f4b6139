/*
 * Shows a Bluetooth reconnection error for one device; the constructor passes the device id and
 * error result to the view model and subscribes to its events. From then on, the view model drives
 * this page's navigation and popups.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.Pages.Dialogs;

namespace WildlifeCamera.Pages.Reconnect
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothReconnect2Error
    {
        public BluetoothReconnect2Error(int deviceId, ResultEventArgs args)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            _vm.DeviceId = deviceId;
            _vm.SetBluetoothResultError(args);

            _vm.BackButtonClickedHandler += ExecuteBackButton;
            // Opening and closing the help popup are separate events, so the view model decides
            // when each happens.
            _vm.OnOpenConnectionHelpDialog += OpenConnectionHelpDialog;
            _vm.OnCloseConnectionHelpDialog += CloseAnyDialog;
            _vm.OnEnterDevicePage += EnterDevicePage;
        }

        private void OpenConnectionHelpDialog(object sender, EventArgs e)
        {
            // The popup gets this page's view model instance rather than a new one.
            Application.Current.MainPage.Navigation.PushPopupAsync(new ReConnectionHelpDialogError(_vm));
        }

        private void CloseAnyDialog(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PopAllPopupAsync();
        }

        private async void ExecuteBackButton(object sender, System.EventArgs eventArgs)
        {
            await Navigation.PopToRootAsync();
        }

        private void EnterDevicePage(object sender, EventArgs e)
        {
            // Uses the device id stored on the view model in the constructor.
            ResetRootAndAddNewPage(new DevicePage(_vm.DeviceId));
        }
    }
}
