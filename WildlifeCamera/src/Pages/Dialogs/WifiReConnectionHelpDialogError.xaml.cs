/*
 * Shows a popup bound to a reconnect error view model, which closes when the background is tapped;
 * while on screen it holds a wake lock and marks the view model visible, undoing both on
 * disappearing.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using WildlifeCamera.Helper;
using WildlifeCamera.ViewModels.Reconnect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Dialogs
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WifiReConnectionHelpDialogError : PopupPage
	{
		WifiReconnect3ErrorViewModel _vm;

		public WifiReConnectionHelpDialogError(WifiReconnect3ErrorViewModel vm)
		{
			InitializeComponent();
			this.CloseWhenBackgroundIsClicked = true;

			_vm = vm;
			BindingContext = vm;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Paired with the release in OnDisappearing, so the lock lasts only while the popup
			// shows.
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
