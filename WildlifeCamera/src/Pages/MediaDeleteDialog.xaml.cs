using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaDeleteDialog : BasePopupPage
    {
        /// <summary>
        /// Opens a progress popup for deleting the given media files; the list is handed to the
        /// view model declared in XAML, which performs the deletion.
        /// </summary>
        public MediaDeleteDialog(List<int> deleteFileList)
        {
            InitializeComponent();
            // _vm is created by InitializeComponent from the XAML BindingContext, so this
            // assignment must come after that call.
            _vm.DeleteFileList = deleteFileList;

            _vm.OnCloseDialog += CloseDialog;
            _vm.OnErrorEvent += ShowError;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Enable WakeLock mode
            SystemFunctionsHelper.SetWakeLock(true);
            _vm.IsDialogVisible = true;
        }

        /// <summary>
        /// Releases the wake lock taken in OnAppearing so the screen can sleep again once the
        /// dialog is gone.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Disable WakeLock mode
            SystemFunctionsHelper.SetWakeLock(false);
            _vm.IsDialogVisible = false;
        }

        /// <summary>
        /// This method is the event handler to close the dialog
        /// </summary>
        /// <param name="sender">Object, which sends the event</param>
        /// <param name="e">Event-Arguments</param>
        private void CloseDialog(object sender, EventArgs e)
        {
            // PopAllPopupAsync removes every open popup, not only this one; the returned task is
            // not awaited.
            Application.Current.MainPage.Navigation.PopAllPopupAsync();
        }

        /// <summary>
        /// This method is the event handler to show a error.
        /// </summary>
        /// <param name="sender">Object, which sends the event</param>
        /// <param name="e">Event-Arguments</param>
        private async void ShowError(object sender, CustomErrorEventArgs e)
        {
            // Get the right text to show the error
            string errorMessage = ErrorHelper.ReportError(e);

            // Show error
            await DisplayAlert(WildlifeCamera.Resources.Localization.AppResources.Error_Title, errorMessage, WildlifeCamera.Resources.Localization.AppResources.Error_OK);
        }
    }
}
