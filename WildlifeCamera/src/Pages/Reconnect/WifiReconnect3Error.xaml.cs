/*
 * Shows a Wi-Fi reconnect error for one device: the constructor loads the device id and error
 * result into _vm, then subscribes page methods to _vm's events, so the view model drives
 * navigation by opening or closing a help popup, popping to the root page, or opening the device
 * page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages.Reconnect {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class WifiReconnect3Error : BaseContentPage {
		
		public WifiReconnect3Error (int deviceId, global::WildlifeCamera.Models.ResultEventArgs args) {
			this.InitializeComponent ();
			NavigationPage.SetBackButtonTitle (this, "");
			_vm.DeviceId = deviceId;
			_vm.SetWifiResultError (args);
			_vm.BackButtonClickedHandler += ExecuteBackButtonAsync;
			_vm.OnOpenConnectionHelpDialog += OpenConnectionHelpDialog;
			_vm.OnCloseConnectionHelpDialog += CloseAnyDialog;
			_vm.OnEnterDevicePage += EnterDevicePage;
		}
		
		void OpenConnectionHelpDialog(object sender, EventArgs e) {
			// The popup gets this page's _vm instance, so it works on the same device id and error
			// state.
			Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync (Application.Current.MainPage.Navigation, new Dialogs.WifiReConnectionHelpDialogError(_vm), true);
		}
		
		void CloseAnyDialog(object sender, EventArgs e) {
			// Removes every open popup, not only the help dialog.
			Rg.Plugins.Popup.Extensions.NavigationExtension.PopAllPopupAsync (Application.Current.MainPage.Navigation, true);
		}
		
		async void ExecuteBackButtonAsync(object sender, EventArgs e) {
			await Navigation.PopToRootAsync();
		}
		
		void EnterDevicePage(object sender, EventArgs e) {
			ResetRootAndAddNewPage(new DevicePage(_vm.DeviceId));
		}
	}
}
