/*
 * Shows a dialog bound to the given view model; while the dialog is on screen it holds a wake lock
 * and sets the view model's IsDialogVisible flag, and both are cleared again when it disappears.
 */
using WildlifeCamera.Helper;
using WildlifeCamera.ViewModels.Bluetooth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConnectionHelpDialogError
    {
        private readonly BluetoothAddStep5ErrorViewModel _vm;

        public ConnectionHelpDialogError (BluetoothAddStep5ErrorViewModel vm)
        {
            InitializeComponent ();
            CloseWhenBackgroundIsClicked = true;
            _vm = vm;
            BindingContext = vm;
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Paired with the release in OnDisappearing, so the wake lock lasts only while this
            // dialog is shown.
            SystemFunctionsHelper.SetWakeLock(true);
            _vm.IsDialogVisible = true;
        }
        
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            SystemFunctionsHelper.SetWakeLock(false);
            // Reset here so the view model never keeps reporting a dialog that has left the
            // screen.
            _vm.IsDialogVisible = false;
        }

    }
}
