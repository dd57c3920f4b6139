/*
 * Shows the error result of a Bluetooth add flow and turns _vm events into navigation. The
 * constructor passes the result arguments to _vm, then subscribes handlers that open or close a
 * help popup over the main page, or return to the root page.
 */
using System;
using WildlifeCamera.Pages.Dialogs;
using WildlifeCamera.ViewModels.Bluetooth;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WildlifeCamera.Models;

namespace WildlifeCamera.Pages.Bluetooth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothAddStep5Error : BaseContentPage
    {
        public BluetoothAddStep5Error(ResultEventArgs args)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            _vm.SetBluetoothResultError(args);

            _vm.BackButtonClickedHandler += ExecuteBackButton;
            _vm.OnOpenConnectionHelpDialog += OpenConnectionHelpDialog;
            _vm.OnCloseConnectionHelpDialog += CloseAnyDialog;
            _vm.OnBackToRootPage += GoBackToRootPageAsync;
        }

        private void OpenConnectionHelpDialog(object sender, EventArgs e)
        {
            // The dialog gets this page's _vm, so both share its state. The push is not awaited,
            // so the handler returns at once.
            Application.Current.MainPage.Navigation.PushPopupAsync(new ConnectionHelpDialogError(_vm), true);
        }

        private void CloseAnyDialog(object sender, EventArgs e)
        {
            // Closes every open popup, not only the help dialog.
            Application.Current.MainPage.Navigation.PopAllPopupAsync(true);
        }

        private async void ExecuteBackButton(object sender, EventArgs eventArgs)
        {
            // Back returns to the root page, skipping the earlier steps in between.
            await Navigation.PopToRootAsync();
        }

        private async void GoBackToRootPageAsync(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }
    }
}
