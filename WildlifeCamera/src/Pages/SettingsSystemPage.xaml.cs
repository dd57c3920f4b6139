/*
 * Shows the system settings of one device and storage by passing both ids to the view model and
 * letting its events drive the page. Errors become alerts, a back request pops the app's
 * navigation stack, and a format request opens a confirmation dialog that is handed the view
 * model's format-confirmed command.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WildlifeCamera.Resources.Localization;
using WildlifeCamera.Helper;
using WildlifeCamera.ViewModels.Settings;
using WildlifeCamera.Models;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsSystemPage : BaseContentPage
    {
        public SettingsSystemPage(int deviceId, int storageId)
        {
            // Init
            InitializeComponent();
            // An empty title here sets the back button text on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");

            _vm.DeviceId = deviceId;
            _vm.StorageId = storageId;

            // Events
            _vm.OnErrorEvent += ShowErrorAsync;
            _vm.OnNavigateBackToMainSettings += NavigateBackToMainSettingsAsync;
            _vm.OnFormatDeviceClicked += ShowFormatDeviceDialogAsync;
        }

        // -------------------------------------
        // Event subscriptions
        // -------------------------------------

        private async void ShowErrorAsync(object sender, CustomErrorEventArgs e)
        {
            // ErrorHelper turns the event arguments into the message text that the alert displays.
            string errorMessage = ErrorHelper.ReportError(e);
            await DisplayAlert(AppResources.Error_Title, errorMessage, AppResources.Error_OK);
        }

        private async void NavigateBackToMainSettingsAsync(object sender, EventArgs e)
        {
            // This pops from the navigation of the app's main page, not from this page's own
            // Navigation property.
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private void ShowFormatDeviceDialogAsync(object sender, EventArgs e)
        {
            // The dialog gets the format command and a null second argument, and this handler
            // returns without waiting for the user's choice.
            DisplayAlertAsync(
                AppResources.SettingsSystem_Format_DeviceDialog_Titel,
                AppResources.SettingsSystem_Format_DeviceDialog_Message,
                AppResources.SettingsSystem_Format_DeviceDialog_Ok,
                AppResources.SettingsSystem_Format_DeviceDialog_Cancel,
                _vm.FormatConfirmedCameraCommand,
                null
            );
        }
    }
}
