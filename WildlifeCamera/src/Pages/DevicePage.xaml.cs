/*
 * A Xamarin.Forms page for a single device that turns view model events into navigation. The
 * constructor stores the device id on the view model _vm and subscribes one handler to each of its
 * events. Each handler then pushes a page, shows a popup or shows an alert, reading _vm.DeviceId
 * when the event fires.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.Pages.Dialogs;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.Pages
{
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class DevicePage : BaseContentPage
    {
        public DevicePage( int deviceId )
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle( this, "" );

            // The overview, settings and disconnect handlers read this property when their event
            // fires, so the pages they build use whatever id it holds at that moment.
            _vm.DeviceId = deviceId;
            _vm.OnNavigateOverviewPage += NavigateOverviewPageAsync;
            _vm.OnNavigateMediaTabbedPage += NavigateMediaTabbedPageAsync;
            _vm.OnNavigateSettingsMainPage += NavigateSettingsMainPageAsync;
            _vm.OnNavigateBackToStartPage += NavigateBackToStartPage;
            _vm.OnShowDisconnectInfoDialog += ShowDisconnectInfoDialog;
            _vm.OnShowWaitingDialog += ShowWaitingDialog;
            _vm.OnNavigateWifiFwUpdatePage += NavigateWifiFwUpdatePage;
            _vm.OnErrorEvent += ShowErrorAsync;
            _vm.OnShowDisconnectDialog += ShowDisconnectDialog;
        }

        private async void NavigateOverviewPageAsync( object sender, EventArgs e )
        {
            await Navigation.PushAsync( new OverviewPage( _vm.DeviceId ) );
        }

        private async void NavigateMediaTabbedPageAsync( object sender, StorageEventArgs e )
        {
            // Only the storage id from the event args is passed here, while the settings page
            // below also receives the device id.
            await Navigation.PushAsync( new MediaTabbedPage( e.Id ) );
        }

        private async void NavigateSettingsMainPageAsync( object sender, StorageEventArgs e )
        {
            await Navigation.PushAsync( new SettingsMainPage( _vm.DeviceId, e.Id ) );
        }

        private async void NavigateBackToStartPage( object sender, EventArgs e )
        {
            try
            {
                // An InvalidOperationException from the pop is caught and ignored, so it does not
                // escape this async void handler.
                await Navigation.PopToRootAsync();
            }
            catch ( InvalidOperationException )
            {
            }
        }

        private async void ShowDisconnectDialog( object sender, EventArgs e )
        {
            // Popups are pushed through the navigation of Application.Current.MainPage rather than
            // this page's own.
            await Application.Current.MainPage.Navigation.PushPopupAsync( new DisconnectDialog( _vm.DeviceId ) );
        }

        private async void ShowDisconnectInfoDialog( object sender, EventArgs e )
        {
            await DisplayAlert( AppResources.DisconnectHintDialogTitle, AppResources.DisconnectHintDialogDescription, AppResources.DisconnectHintDialogOk );
        }

        private async void ShowWaitingDialog( object sender, ShowWaitingDialogEventArgs e )
        {
            // The flag chooses between pushing a new waiting dialog and popping the topmost popup,
            // whichever popup that is.
            if ( e.ShowDialog )
                await Application.Current.MainPage.Navigation.PushPopupAsync( new WaitingDialog() );
            else
            {
                try
                {
                    // An IndexOutOfRangeException raised by this pop is caught and ignored.
                    await Application.Current.MainPage.Navigation.PopPopupAsync();
                }
                catch ( IndexOutOfRangeException )
                {
                }
            }
        }

        private async void NavigateWifiFwUpdatePage( object sender, EventArgs e )
        {
            await Navigation.PushAsync( new WifiFwImportantUpdatePage() );
        }

        private async void ShowErrorAsync( object sender, CustomErrorEventArgs e )
        {
            // ErrorHelper.ReportError builds the alert text from the event args.
            var errorMessage = ErrorHelper.ReportError( e );
            await DisplayAlert( AppResources.Error_Title, errorMessage, AppResources.Error_OK );
        }
    }
}
