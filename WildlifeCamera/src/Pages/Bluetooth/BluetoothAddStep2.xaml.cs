using System;

using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WildlifeCamera.Pages.Dialogs;
using WildlifeCamera.ViewModels.Bluetooth;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.Pages.Bluetooth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothAddStep2 : BaseContentPage
    {
        /// <summary>
        /// Each view-model event is routed to a handler here, so navigation, popups and alerts stay
        /// in the page while the view model only raises events.
        /// </summary>
        public BluetoothAddStep2()
        {
            InitializeComponent();
            // An empty back-button title means the page pushed after this one shows its back
            // button without text.
            NavigationPage.SetBackButtonTitle(this, "");

            _vm.NextClickedHandler += OpenNextPageAsync;
            _vm.OnOpenConnectionHelpDialog += OpenConnectionHelpDialog;
            _vm.OnCloseConnectionHelpDialog += CloseAnyDialog;
            _vm.OnNavigateBack += NavigateBackAsync;
            _vm.OnErrorEvent += ShowError;
        }

        private async void NavigateBackAsync(object sender, EventArgs e)
        {
            // Pops through the application's main page navigation rather than this page's own
            // Navigation property.
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private async void OpenNextPageAsync(object sender, EventArgs e)
        {
            // The device held by the view model is passed to step three when navigation happens.
            var page = new BluetoothAddStep3(_vm.GetDevice());
            await Navigation.PushAsync(page);
        }

        private void OpenConnectionHelpDialog(object sender, EventArgs e)
        {
            // The help dialog receives the same view model instance as this page.
            Application.Current.MainPage.Navigation.PushPopupAsync(new ConnectionHelpDialog(_vm), true);
        }

        private void CloseAnyDialog(object sender, EventArgs e)
        {
            // Pops every open popup, not only the help dialog.
            Application.Current.MainPage.Navigation.PopAllPopupAsync();
        }

        private async void ShowError(object sender, CustomErrorEventArgs e)
        {
            // ErrorHelper builds the displayed message from the event arguments; the alert's title
            // and button text come from localized resources.
            var errorMessage = ErrorHelper.ReportError(e);
            await DisplayAlert(AppResources.Error_Title, errorMessage, AppResources.Error_OK);
        }
    }
}
