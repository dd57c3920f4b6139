/*
 * A popup dialog bound to a Wi-Fi error view model. While shown it holds the device wake lock and
 * sets the view model's IsDialogVisible flag, then releases the lock and clears the flag when it
 * disappears.
 */
using Rg.Plugins.Popup.Pages;
using WildlifeCamera.Helper;
using WildlifeCamera.ViewModels.Wifi;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiConnectionHelpDialogError : PopupPage
    {
        private WifiAddStep4ErrorViewModel _vm;
        public WifiConnectionHelpDialogError(WifiAddStep4ErrorViewModel vm)
        {
            InitializeComponent();

            CloseWhenBackgroundIsClicked = true;
            // The view model is kept in a field so the appear and disappear handlers can toggle
            // its flag.
            _vm = vm;
            this.BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SystemFunctionsHelper.SetWakeLock(true);
            _vm.IsDialogVisible = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Releases the wake lock taken in OnAppearing, pairing each show with one release.
            SystemFunctionsHelper.SetWakeLock(false);
            _vm.IsDialogVisible = false;
        }

    }
}
