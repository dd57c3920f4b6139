/*
 * Popup page that calls SystemFunctionsHelper.SetWakeLock(true) when it appears and false when it
 * disappears.
 */
using Rg.Plugins.Popup.Pages;
using WildlifeCamera.Helper;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WaitingDialog : PopupPage
    {
        public WaitingDialog()
        {
            InitializeComponent();
            // Background taps are ignored, so only code that pops this page closes it.
            this.CloseWhenBackgroundIsClicked = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SystemFunctionsHelper.SetWakeLock(true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the call in OnAppearing.
            SystemFunctionsHelper.SetWakeLock(false);
        }
    }
}
