/*
 * Code-behind for a page that passes a device id to its view model and shows that view model's
 * error events as alert dialogs.
 */
using WildlifeCamera.Models;
using WildlifeCamera.Resources.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverviewPage : BaseContentPage
    {
        public OverviewPage(int deviceId)
        {
            InitializeComponent();

            // Don't display any text for back button in navBar
            NavigationPage.SetBackButtonTitle(this, "");

            _vm.DeviceId = deviceId;
            // Every error the view model raises becomes an alert; this page never detaches the
            // handler.
            _vm.OnErrorEvent += ShowError;
        }

        private async void ShowError(object sender, CustomErrorEventArgs e)
        {
            // ReportError turns the event arguments into the message text the alert shows.
            var errorMessage = Helper.ErrorHelper.ReportError(e);
            await DisplayAlert(AppResources.Error_Title, errorMessage, AppResources.Error_OK);
        }
    }
}
