/*
 * Code-behind for a device's photo settings page that passes the device id to the view model, then
 * shows its errors as alerts and pops the page when it asks to return.
 */
using System;
using WildlifeCamera.Behaviors;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.Resources.Localization;
using WildlifeCamera.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPhotoPage : BaseContentPage
    {    
        public SettingsPhotoPage(int deviceId)
        {            
            InitializeComponent();

            // An empty title keeps text off the back button of pages pushed above this one.
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            _vm.DeviceId = deviceId;
            _vm.OnErrorEvent += ShowErrorAsync;
            _vm.OnNavigateBackToMainSettings += NavigateBackToMainSettingsAsync;
        }

        private async void NavigateBackToMainSettingsAsync(object sender, EventArgs e)
        {
            // Pops from the app's main page stack rather than this page's own Navigation.
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private async void ShowErrorAsync(object sender, CustomErrorEventArgs e)
        {
            // The helper turns the error arguments into the alert's message text.
            string errorMessage = ErrorHelper.ReportError(e);

            await DisplayAlert(AppResources.Error_Title, errorMessage, AppResources.Error_OK);
        }
    }
}
