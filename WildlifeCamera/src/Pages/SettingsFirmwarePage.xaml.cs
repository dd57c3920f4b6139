namespace WildlifeCamera.Pages {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsFirmwarePage : global::WildlifeCamera.Pages.BaseContentPage {
        
        public SettingsFirmwarePage() {
            this.InitializeComponent();
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            this._vm.OnErrorEvent += new System.EventHandler<WildlifeCamera.Models.CustomErrorEventArgs>(this.ShowErrorAsync);
            this._vm.OnNavigateBackToRoot += new System.EventHandler<System.EventArgs>(this.NavigateBackToRoot);
        }

        private async void NavigateBackToRoot(object sender, EventArgs e) {
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopToRootAsync();
        }

        private async void ShowErrorAsync(object sender, WildlifeCamera.Models.CustomErrorEventArgs e) {
            string errorMessage = WildlifeCamera.Helper.ErrorHelper.ReportError(e);
            await this.DisplayAlert(WildlifeCamera.Resources.Localization.AppResources.Error_Title, errorMessage, WildlifeCamera.Resources.Localization.AppResources.Error_OK);
        }
    }
}
