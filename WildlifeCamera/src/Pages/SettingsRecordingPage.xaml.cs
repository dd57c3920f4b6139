/*
 * Shows recording settings for one device: the constructor hands the device id to the view model
 * `_vm` and subscribes to its error and back-navigation events, which this page answers with an
 * alert or a pop.
 */
using System;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.Resources.Localization;
using WildlifeCamera.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsRecordingPage : BaseContentPage
	{
		public SettingsRecordingPage (int deviceId)
		{
			InitializeComponent ();

			// Removes the back-button text on pages pushed on top of this one.
			NavigationPage.SetBackButtonTitle(this, "");

			_vm.DeviceId = deviceId;

			_vm.OnErrorEvent += ShowErrorAsync;

			_vm.OnNavigateBackToMainSettings += NavigateBackToMainSettingsAsync;
			
		}

		/// <summary>
		/// `async void` fits the event-handler signature.
		/// </summary>
		private async void ShowErrorAsync(object sender, CustomErrorEventArgs e)
		{
			string errorMessage = ErrorHelper.ReportError(e);
			await DisplayAlert(AppResources.Error_Title, errorMessage, AppResources.Error_OK);
		}

		private async void NavigateBackToMainSettingsAsync(object sender, EventArgs e)
		{
			// Pops through the app's main page navigation, not this page's own.
			await Application.Current.MainPage.Navigation.PopAsync();
		}
	}
}
