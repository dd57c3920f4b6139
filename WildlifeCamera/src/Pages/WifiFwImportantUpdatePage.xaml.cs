namespace WildlifeCamera.Pages {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using System;
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class WifiFwImportantUpdatePage : BaseContentPage {
        
        /// <summary>
        /// Unlike the settings pages, this page leaves to the root both on its view model's request
        /// and after an error.
        /// </summary>
        public WifiFwImportantUpdatePage() {
            this.InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            _vm.OnErrorEvent += ShowErrorAsync;
            _vm.OnNavigateBackToRoot += NavigateBackToRoot;
        }
        
        async void NavigateBackToRoot(object sender, System.EventArgs e) {
            // Pops every page above the root of the main navigation stack, not just this one.
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopToRootAsync();
        }
        
        async void ShowErrorAsync(object sender, WildlifeCamera.Models.CustomErrorEventArgs e) {
            string errorMessage = Helper.ErrorHelper.ReportError(e);
            await DisplayAlert(WildlifeCamera.Resources.Localization.AppResources.Error_Title, errorMessage, WildlifeCamera.Resources.Localization.AppResources.Error_OK);
            // Runs only after the alert is closed, so the user sees the error before all pages
            // above the root are popped.
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopToRootAsync();
        }
    }
}
