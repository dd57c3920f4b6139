/*
 * Shows a popup for a list of download items, which it hands to _vm, then reacts to _vm's events
 * by closing popups or showing alerts. While the page is on screen it holds a wake lock and sets
 * _vm.IsDialogVisible to true. Both are reversed when the page disappears.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaDownloadDialog : BasePopupPage
    {
        public MediaDownloadDialog(List<DownloadItem> downloadFileList)
        {
            // _vm is used right after InitializeComponent, so it must exist by the time that call
            // returns.
            InitializeComponent();
            _vm.DownloadFileList = downloadFileList;
            _vm.OnCloseDialog += CloseDialog;
            _vm.OnErrorEvent += ShowError;
            _vm.OnShowPermissionInfo += ShowPermissionInfo;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Keeps the device awake while the dialog is shown, so the download is not interrupted
            // by sleep.
            SystemFunctionsHelper.SetWakeLock(true);
            _vm.IsDialogVisible = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Releases the wake lock taken in OnAppearing, so each appear and disappear pair turns
            // it on and off once.
            SystemFunctionsHelper.SetWakeLock(false);
            _vm.IsDialogVisible = false;
        }

        void CloseDialog(object sender, EventArgs e)
        {
            // Removes every popup on the navigation stack, not only this one; the returned task is
            // not awaited.
            Application.Current.MainPage.Navigation.PopAllPopupAsync();
        }

        async void ShowError(object sender, CustomErrorEventArgs e)
        {
            // ErrorHelper.ReportError turns the event arguments into the message text shown in the
            // alert.
            var errorMessage = ErrorHelper.ReportError(e);
            await DisplayAlert(WildlifeCamera.Resources.Localization.AppResources.Error_Title, errorMessage, WildlifeCamera.Resources.Localization.AppResources.Error_OK);
        }

        async void ShowPermissionInfo(object sender, EventArgs e)
        {
            await DisplayAlert(WildlifeCamera.Resources.Localization.AppResources.Media_ProgressDialog_Permission_Title, WildlifeCamera.Resources.Localization.AppResources.Media_ProgressDialog_Permission_Message, WildlifeCamera.Resources.Localization.AppResources.Media_ProgressDialog_Permission_Ok);
        }
    }
}
