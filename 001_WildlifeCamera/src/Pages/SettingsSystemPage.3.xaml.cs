using System;
using FFImageLoading;
using FFImageLoading.Transformations;

using WildlifeCamera.Interfaces;
using WildlifeCamera.Resources.Localization;
using WildlifeCamera.Helper;

using Xamarin.Forms;
using WildlifeCamera.Models;

namespace WildlifeCamera.Pages
{
    public partial class SettingsSystemPage : BaseContentPage
    {
        /// <summary>
        /// Handler for errors raised on this page; async void, so an exception thrown here is not
        /// returned to the caller.
        /// </summary>
        protected override async void OnError(object sender, CustomErrorEventArgs e)
        {
            // Report the error first, then use the returned text as the alert message.
            string s = ErrorHelper.ReportError(e);
            await DisplayAlert(AppResources.Error_Title, s, AppResources.Error_OK);

        }
    }
}
