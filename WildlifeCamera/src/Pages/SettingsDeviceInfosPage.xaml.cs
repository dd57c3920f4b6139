namespace WildlifeCamera.Pages
{
    using System;

    using WildlifeCamera.Models;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <inheritdoc />
    /// <summary>
    /// A content page for viewing and editing the infos of a device.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsDeviceInfosPage : BaseContentPage
    {
        /// <summary>Initializes a new instance of the <see cref="SettingsDeviceInfosPage" /> class.</summary>
        /// <param name="deviceId">Id of the device.</param>
        public SettingsDeviceInfosPage(int deviceId)
        {
            // Must run first: InitializeComponent creates the XAML-declared view model held in
            // _vm, so the assignments and event subscriptions below would fail before it.
            this.InitializeComponent();

            // An empty back-button title makes the page pushed on top of this one show only the
            // back arrow.
            NavigationPage.SetBackButtonTitle(this, "");

            // The device id is set only after the view model exists; the view model is created
            // without it.
            this._vm.DeviceId = deviceId;
            this._vm.OnErrorEvent += this.ShowError;
            this._vm.OnNavigateBackToMainSettings += this.NavigateBackToMainSettings;
            this._vm.OnNavigateBackToRoot += this.NavigateBackToRoot;
        }

        /// <summary>
        /// Navigates back to the main settings page.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void NavigateBackToMainSettings(object sender, EventArgs e)
        {
            // Pops one page off the main page's stack, so this page must have been pushed directly
            // above the settings list.
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// Navigates back to the root page.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void NavigateBackToRoot(object sender, EventArgs e)
        {
            // Drops every page above the root, not just this one.
            await Application.Current.MainPage.Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Custom Error
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CustomErrorEventArgs"/> instance containing the event data.</param>
        private async void ShowError(object sender, CustomErrorEventArgs e)
        {
            // The user sees the message ReportError returns for these event args.
            string errorMessage = WildlifeCamera.Helper.ErrorHelper.ReportError(e);

            await this.DisplayAlert(
                WildlifeCamera.Resources.Localization.AppResources.Error_Title,
                errorMessage,
                WildlifeCamera.Resources.Localization.AppResources.Error_OK);
        }
    }
}
