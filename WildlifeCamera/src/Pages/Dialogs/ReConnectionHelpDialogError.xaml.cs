/*
 * Popup page for a reconnect error, bound to the given view model; while it is shown it holds the
 * wake lock and sets IsDialogVisible, and it clears both when it disappears.
 */
using Plugin.BLE.Abstractions.Contracts;
using Rg.Plugins.Popup.Pages;
using WildlifeCamera.Helper;
using WildlifeCamera.ViewModels.Reconnect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReConnectionHelpDialogError : PopupPage
    {
        private BluetoothReconnect2ErrorViewModel _vm;

        public ReConnectionHelpDialogError(BluetoothReconnect2ErrorViewModel vm)
        {
            InitializeComponent();

            // Tapping outside the popup closes it.
            CloseWhenBackgroundIsClicked = true;
            _vm = vm;
            BindingContext = vm;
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
            // Releases the wake lock taken in OnAppearing, so these two overrides must stay
            // paired.
            SystemFunctionsHelper.SetWakeLock(false);
            _vm.IsDialogVisible = false;
        }
    }
}
