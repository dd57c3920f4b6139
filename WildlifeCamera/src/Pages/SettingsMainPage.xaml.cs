/*
 * Turns view model events into navigation for a device's settings screen. The constructor stores
 * the device and storage ids on the view model and wires each event to one handler. Most handlers
 * push a new subpage built from those ids; one pops back to the start, and one opens a delete
 * confirmation dialog.
 */
using WildlifeCamera.Resources.Localization;
using WildlifeCamera.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsMainPage : BaseContentPage
    {
        public SettingsMainPage(int deviceId,  int storageId)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // The handlers read these ids from _vm when an event fires, not when the page is
            // built, so pushed pages get whatever _vm holds at that moment.
            _vm.DeviceId = deviceId;
            _vm.StorageId = storageId;
            // The view model decides when a subpage is requested; this page only performs the
            // navigation for each event.
            _vm.OnNavigateSettingsDeviceInfoPage += NavigateSettingsDeviceInfoPage;
            _vm.OnNavigateSettingsRecordingPage += NavigateSettingsRecordingPage;
            _vm.OnNavigateSettingsPhotoPage += NavigateSettingsPhotoPage;
            _vm.OnNavigateSettingsVideoPage += NavigateSettingsVideoPage;
            _vm.OnNavigateSettingsTimePage += NavigateSettingsTimePage;
            _vm.OnNavigateSettingsSystemPage += NavigateSettingsSystemPage;
            _vm.OnNavigateSettingsFirmwarePage += NavigateSettingsFirmwarePage;
            _vm.OnNavigateBackToStartPage += NavigateSettingsBackToStartPage;
            _vm.OnDeleteDeviceClicked += ShowDeleteDeviceDialogAsync;
        }

        private async void NavigateSettingsDeviceInfoPage(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new SettingsDeviceInfosPage(_vm.DeviceId));
        }

        private async void NavigateSettingsRecordingPage(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new SettingsRecordingPage(_vm.DeviceId));
        }
                
        private async void NavigateSettingsPhotoPage(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new SettingsPhotoPage(_vm.DeviceId));
        }
        
        private async void NavigateSettingsVideoPage(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new SettingsVideoPage(_vm.DeviceId));
        }

        private async void NavigateSettingsTimePage(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new SettingsTimePage(_vm.DeviceId));
        }

        private async void NavigateSettingsSystemPage(object sender, System.EventArgs e)
        {
            // Only the system page also receives the storage id: device 3 with storage 7 yields
            // SettingsSystemPage(3, 7).
            await Navigation.PushAsync(new SettingsSystemPage(_vm.DeviceId, _vm.StorageId));
        }

        private async void NavigateSettingsFirmwarePage(object sender, System.EventArgs e)
        {
            // The firmware page is built without any id.
            await Navigation.PushAsync(new SettingsFirmwarePage());
        }

        private async void NavigateSettingsBackToStartPage(object sender, System.EventArgs e)
        {
            // Pops every page above the navigation root, not just the previous page.
            await Navigation.PopToRootAsync();
        }

        private void ShowDeleteDeviceDialogAsync(object sender, System.EventArgs e)
        {
            // The page deletes nothing itself; it hands the view model's delete command to the
            // dialog helper together with the localized texts, with null as the last argument.
            DisplayAlertAsync(AppResources.SettingsMain_Delete_DeviceDialog_Titel, AppResources.SettingsMain_Delete_DeviceDialog_Message, AppResources.SettingsMain_Delete_DeviceDialog_Ok, AppResources.SettingsMain_Delete_DeviceDialog_Cancel, _vm.DeleteConfirmedCameraCommand, null);
        }
    }
}
