/*
 * Shows a popup for one device, letting its view model drive it: the constructor passes the device
 * id to the view model, binds it, and subscribes to its error and close events. The screen is kept
 * awake while the popup is visible.
 */
using Plugin.BLE.Abstractions;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Events;
using System;
using Xamarin.Forms.Xaml;
using WildlifeCamera.ViewModels;
using WildlifeCamera.Models;
using WildlifeCamera.Helper;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.Pages.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisconnectDialog : BasePopupPage
    {
        public DisconnectDialog(int deviceId)
        {
            InitializeComponent();
            // Tapping outside the popup dismisses it.
            CloseWhenBackgroundIsClicked = true;

            _vm.DeviceId = deviceId;

            BindingContext = _vm;

            _vm.OnErrorEvent += ShowError;
            _vm.OnCloseDialog += CloseDialog;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Paired with the release in OnDisappearing.
            SystemFunctionsHelper.SetWakeLock(true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            SystemFunctionsHelper.SetWakeLock(false);
        }

        private async void CloseDialog(object sender, EventArgs e)
        {
            try
            {
                // Pops the topmost popup. Errors are swallowed because an exception escaping an
                // async void handler has no awaiting caller to catch it.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch (Exception)
            {
                //Ignore this error - it is not important
            }
        }

        private async void ShowError(object sender, CustomErrorEventArgs e)
        {
            // ErrorHelper builds the message text from the event arguments.
            var errorMessage = ErrorHelper.ReportError(e);

            await DisplayAlert(AppResources.Error_Title, errorMessage, AppResources.Error_OK);
        }
    }
}
