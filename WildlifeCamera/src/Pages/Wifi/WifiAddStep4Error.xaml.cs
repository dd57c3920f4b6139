/*
 * Shows the error result of adding a Wi‑Fi network and turns view model events into navigation.
 * The constructor hands the result to _vm, then subscribes handlers that open or close the
 * connection help popup and return to the root page.
 */
using WildlifeCamera.ViewModels.Wifi;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WildlifeCamera.Models;
using Rg.Plugins.Popup.Extensions;
using WildlifeCamera.Pages.Dialogs;

namespace WildlifeCamera.Pages.Wifi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiAddStep4Error : BaseContentPage
    {
        public WifiAddStep4Error(ResultEventArgs args)
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            _vm.SetWifiResultError(args);
            _vm.BackButtonClickedHandler += ExecuteBackButtonAsync;
            _vm.OnOpenConnectionHelpDialog += OpenConnectionHelpDialog;
            _vm.OnCloseConnectionHelpDialog += CloseAnyDialog;
            _vm.OnBackToRootPage += GoBackToRootPageAsync;
        }

        private void OpenConnectionHelpDialog(object sender, EventArgs e)
        {
            // The popup shares this page's _vm and goes on the main page's navigation stack; the
            // push is not awaited.
            Application.Current.MainPage.Navigation.PushPopupAsync(new WifiConnectionHelpDialogError(_vm));
        }

        private void CloseAnyDialog(object sender, EventArgs e)
        {
            // Removes every open popup, not only the help dialog.
            Application.Current.MainPage.Navigation.PopAllPopupAsync();
        }

        /// <summary>
        /// Back button and back-to-root events both pop to the root.
        /// </summary>
        private async void ExecuteBackButtonAsync(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }
        private async void GoBackToRootPageAsync(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }
    }
}
