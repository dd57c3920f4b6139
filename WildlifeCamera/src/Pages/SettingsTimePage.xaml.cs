/*
 * Code-behind for a time settings page: it hands the device id to `_vm` and reacts to two of its
 * events, showing an error alert or popping back to the previous page.
 */
using System;
using WildlifeCamera.Helper;
using WildlifeCamera.Resources.Localization;
using WildlifeCamera.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsTimePage : BaseContentPage
    {
        public SettingsTimePage (int deviceId)
        {
            InitializeComponent ();

            // An empty title makes pages pushed above this one show a back button without text.
            NavigationPage.SetBackButtonTitle(this, "");

            _vm.DeviceId = deviceId;

            _vm.OnErrorEvent += ShowErrorAsync;
            _vm.OnNavigateBackToMainSettings += NavigateBackToMainSettingsAsync;
        }

        private async void NavigateBackToMainSettingsAsync(object sender, EventArgs e)
        {
            // Pops whichever page is on top of the main page's navigation stack.
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private async void ShowErrorAsync(object sender, Models.CustomErrorEventArgs e)
        {
            // The alert text comes from `ErrorHelper` rather than directly from the event
            // arguments.
            string message = ErrorHelper.ReportError(e);
            await DisplayAlert(AppResources.Error_Title, message, AppResources.Error_OK);
        }
    }
}
