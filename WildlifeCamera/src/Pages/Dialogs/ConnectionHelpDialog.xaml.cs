/*
 * Shows a popup bound to the Bluetooth add-step view model; while it is on screen it holds a wake
 * lock and sets the view model's IsDialogVisible flag, clearing both when it disappears.
 */
using Rg.Plugins.Popup.Pages;
using WildlifeCamera.Helper;
using WildlifeCamera.ViewModels.Bluetooth;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionHelpDialog : PopupPage
    {
        private BluetoothAddStep2ViewModel _vm;

        public ConnectionHelpDialog(BluetoothAddStep2ViewModel vm)
        {
            InitializeComponent();
            // Tapping outside dismisses the popup, which still runs OnDisappearing and so releases
            // the lock.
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
            SystemFunctionsHelper.SetWakeLock(false);
            _vm.IsDialogVisible = false;
        }
    }
}
