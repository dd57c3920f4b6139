using System;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SettingsVideoPage : BaseContentPage
  {
    public SettingsVideoPage(int deviceId)
    {
      // InitializeComponent must run first: it creates the view model declared in XAML as _vm, so
      // setting DeviceId or subscribing to its events before this line would find it null.
      InitializeComponent();

      // An empty back-button title makes the next page's back button show no text.
      NavigationPage.SetBackButtonTitle(this, "");

      _vm.DeviceId = deviceId;

      // See ShowErrorAsync for description of the following (on error event handling)
      _vm.OnErrorEvent += ShowErrorAsync;
      // see the description of the following event handler
      _vm.OnNavigateBackToMainSettings += NavigateBackToMainSettingsAsync;
    }

    /// <summary>
    /// Upon viewModels error event the appropriate error message is displayed.
    /// </summary>
    private async void ShowErrorAsync(object sender, CustomErrorEventArgs e)
    {
      // ReportError turns the event arguments into the localized text shown in the alert.
      string errorMessage = ErrorHelper.ReportError(e);
      await DisplayAlert(WildlifeCamera.Resources.Localization.AppResources.Error_Title, errorMessage, WildlifeCamera.Resources.Localization.AppResources.Error_OK);
    }

    /// <summary>
    /// Upon save button press, it is necessary to return back to Main settings page.
    /// The page is closed from here, because it was opened from here as well.
    /// </summary>
    private async void NavigateBackToMainSettingsAsync(object sender, EventArgs e)
    {
      // Pops the top page of the main navigation stack.
      await App.Current.MainPage.Navigation.PopAsync();
    }
  }
}
