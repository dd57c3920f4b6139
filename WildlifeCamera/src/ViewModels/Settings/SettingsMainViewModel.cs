using System;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels.Settings
{
    /// <summary>
    /// The settings list of one camera: opens the settings pages, rows that need the camera are
    /// enabled only while it is connected, and deletes the camera from the app.
    /// </summary>
    public class SettingsMainViewModel : SettingsBaseViewModel
    {
        #region *** Fields ***

        private bool _isConnected;

        #endregion

        #region *** Events ***

        public event EventHandler OnNavigateSettingsDeviceInfoPage;

        public event EventHandler OnNavigateSettingsRecordingPage;

        public event EventHandler OnNavigateSettingsPhotoPage;

        public event EventHandler OnNavigateSettingsVideoPage;

        public event EventHandler OnNavigateSettingsTimePage;

        public event EventHandler OnNavigateSettingsSystemPage;

        public event EventHandler OnNavigateSettingsFirmwarePage;

        public event EventHandler OnNavigateBackToStartPage;

        public event EventHandler OnDeleteDeviceClicked;

        #endregion

        #region *** Constructors ***

        public SettingsMainViewModel()
        {
            AppearingCommand = new Command(async () => IsConnected = await RestHelper.Instance.IsConnectedAsync());
            OpenSettingsDeviceInfosPageCommand = RaiseEventCommand(() => OnNavigateSettingsDeviceInfoPage);
            OpenSettingsRecordingPageCommand = RaiseEventCommand(() => OnNavigateSettingsRecordingPage);
            OpenSettingsPhotoPageCommand = RaiseEventCommand(() => OnNavigateSettingsPhotoPage);
            OpenSettingsVideoPageCommand = RaiseEventCommand(() => OnNavigateSettingsVideoPage);
            OpenSettingsTimePageCommand = RaiseEventCommand(() => OnNavigateSettingsTimePage);
            OpenSettingsSystemPageCommand = RaiseEventCommand(() => OnNavigateSettingsSystemPage);
            OpenSettingsFirmwarePageCommand = RaiseEventCommand(() => OnNavigateSettingsFirmwarePage);
            DeleteCameraCommand = RaiseEventCommand(() => OnDeleteDeviceClicked);
            DeleteConfirmedCameraCommand = new ThrottledCommandAsync(DeleteCameraAsync);
        }

        #endregion

        #region *** Properties ***

        /// <summary>
        /// Id of the camera's DbStorage, handed on to the system settings.
        /// </summary>
        public int StorageId { get; set; }

        /// <summary>
        /// True while the camera answers; checked each time the page appears.
        /// </summary>
        public bool IsConnected
        {
            get => _isConnected;
            set => SetProperty(ref _isConnected, value);
        }

        #endregion

        #region *** Commands ***

        public ICommand AppearingCommand { get; }

        public ICommand OpenSettingsDeviceInfosPageCommand { get; }

        public ICommand OpenSettingsRecordingPageCommand { get; }

        public ICommand OpenSettingsPhotoPageCommand { get; }

        public ICommand OpenSettingsVideoPageCommand { get; }

        public ICommand OpenSettingsTimePageCommand { get; }

        public ICommand OpenSettingsSystemPageCommand { get; }

        public ICommand OpenSettingsFirmwarePageCommand { get; }

        public ICommand DeleteCameraCommand { get; }

        /// <summary>
        /// Run by the page when the user confirms the delete dialog.
        /// </summary>
        public ThrottledCommandAsync DeleteConfirmedCameraCommand { get; }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// A tap command that raises the page event; taps within the throttle time are dropped, so
        /// a page is pushed once.
        /// </summary>
        private ThrottledCommand RaiseEventCommand(Func<EventHandler> handler)
        {
            return new ThrottledCommand(() => RaiseOnMainThread(() => handler()?.Invoke(this, EventArgs.Empty)));
        }

        /// <summary>
        /// Removes the camera from the database (its settings, storages and file infos go with it
        /// by cascade) and returns to the start page. The camera itself is not contacted.
        /// </summary>
        private async Task DeleteCameraAsync()
        {
            try
            {
                using (var db = new DatabaseConnector())
                {
                    await db.DeleteDeviceByIdAsync(DeviceId);
                }

                RaiseOnMainThread(() => OnNavigateBackToStartPage?.Invoke(this, EventArgs.Empty));
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        #endregion
    }
}
