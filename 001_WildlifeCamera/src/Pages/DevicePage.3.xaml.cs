using System;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevicePage : BaseContentPage
    {
        public DevicePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// async void is required to match the EventHandler signature so XAML can bind it;
        /// exceptions thrown here are not returned to the caller.
        /// </summary>
        async void ShowDisconnectHintDialog(object sender, EventArgs e)
        {
            await DisplayAlert(
                Resources.Localization.AppResources.DisconnectHintDialogTitle,
                Resources.Localization.AppResources.DisconnectHintDialogDescription,
                Resources.Localization.AppResources.DisconnectHintDialogOk);
        }
        
        async void OnShowErrorRequested(object sender, CustomErrorEventArgs e)
        {
            // ErrorHelper turns the error arguments into the readable text shown as the alert
            // message.
            var message = ErrorHelper.ReportError(e);
            
            await DisplayAlert(Resources.Localization.AppResources.Error_Title, message, Resources.Localization.AppResources.Error_OK);
        }
    }
}
