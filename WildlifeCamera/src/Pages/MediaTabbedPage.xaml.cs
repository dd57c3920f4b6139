/*
 * Turns the view model's events for one storage into navigation. It goes back, opens the media
 * select, download and delete popups, closes popups and shows error alerts. The constructor sets
 * the storage id and subscribes one handler to each event. Every handler works on the
 * application's main page navigation stack rather than this page's own.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.Resources.Localization;
using WildlifeCamera.ViewModels;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaTabbedPage : BaseTabbedPage
    {
        public MediaTabbedPage(int storageId)
        {
            InitializeComponent();

            // An empty title hides the back button text on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");

            _vm.StorageId = storageId;
            _vm.OnNavigateBack += NavigateBackAsync;
            _vm.OnOpenMediaSelectDialog += OpenMediaSelectDialog;
            _vm.OnCloseMediaSelectDialog += CloseAnyDialog;
            _vm.OnOpenDownloadFilesDialog += OpenDownloadFilesDialog;
            _vm.OnOpenDeleteFilesDialog += OpenDeleteFilesDialog;
            _vm.OnErrorEvent += ShowError;
        }

        private async void NavigateBackAsync(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private void OpenMediaSelectDialog(object sender, EventArgs e)
        {
            // The popup push is not awaited, so this handler returns before the popup animation
            // completes.
            Application.Current.MainPage.Navigation.PushPopupAsync(new MediaSelectDialog(_vm), true);
        }

        private async void OpenDeleteFilesDialog(object sender, SelectedMediasEventArgs e)
        {
            // DisplayAlert yields true for the Yes button, and only then is the delete popup
            // opened with the event's file list.
            var action = await DisplayAlert(AppResources.Media_SelectDialog_DeleteDialog_Confirm_Title, AppResources.Media_SelectDialog_DeleteDialog_Confirm_Question, AppResources.Yes, AppResources.No);

            if (action)
                await Application.Current.MainPage.Navigation.PushPopupAsync(new MediaDeleteDialog(e.DeleteFileList), true);
        }

        private void OpenDownloadFilesDialog(object sender, SelectedMediasEventArgs e)
        {
            Application.Current.MainPage.Navigation.PushPopupAsync(new MediaDownloadDialog(e.DownloadFileList), true);
        }

        private void CloseAnyDialog(object sender, EventArgs e)
        {
            // Clears every popup on the stack, not only the select dialog.
            Application.Current.MainPage.Navigation.PopAllPopupAsync(true);
        }

        private async void ShowError(object sender, CustomErrorEventArgs e)
        {
            // The message text for the alert comes from ErrorHelper.ReportError.
            var errorMessage = ErrorHelper.ReportError(e);
            await DisplayAlert(AppResources.Error_Title, errorMessage, AppResources.Error_OK);
        }
    }
}
