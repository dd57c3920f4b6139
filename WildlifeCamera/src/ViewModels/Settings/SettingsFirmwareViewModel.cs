using System;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;

namespace WildlifeCamera.ViewModels.Settings
{
    /// <summary>
    /// Firmware versions of the connected camera and of the firmware shipped with the app; the
    /// shipped WiFi firmware can be uploaded when it is newer.
    /// </summary>
    public class SettingsFirmwareViewModel : SettingsBaseViewModel
    {
        #region *** Fields ***

        private string _wifiCurrentVersion;
        private string _wifiAvailableVersion;
        private string _cameraCurrentVersion;
        private string _cameraAvailableVersion;
        private bool _isWifiUpdateAvailable;

        #endregion

        #region *** Events ***

        /// <summary>
        /// The page subscribes with an EventHandler&lt;EventArgs&gt;.
        /// </summary>
        public event EventHandler<EventArgs> OnNavigateBackToRoot;

        #endregion

        #region *** Constructors ***

        public SettingsFirmwareViewModel()
        {
            UpdateWifiFirmwareCommand = new ThrottledCommandAsync(() => UploadShippedWifiFirmwareAsync(() => OnNavigateBackToRoot?.Invoke(this, EventArgs.Empty)));
        }

        #endregion

        #region *** Properties ***

        public string WifiCurrentVersion
        {
            get => _wifiCurrentVersion;
            set => SetProperty(ref _wifiCurrentVersion, value);
        }

        public string WifiAvailableVersion
        {
            get => _wifiAvailableVersion;
            set => SetProperty(ref _wifiAvailableVersion, value);
        }

        public string CameraCurrentVersion
        {
            get => _cameraCurrentVersion;
            set => SetProperty(ref _cameraCurrentVersion, value);
        }

        public string CameraAvailableVersion
        {
            get => _cameraAvailableVersion;
            set => SetProperty(ref _cameraAvailableVersion, value);
        }

        /// <summary>
        /// True when the shipped WiFi firmware is newer than the camera's.
        /// </summary>
        public bool IsWifiUpdateAvailable
        {
            get => _isWifiUpdateAvailable;
            set => SetProperty(ref _isWifiUpdateAvailable, value);
        }

        #endregion

        #region *** Commands ***

        public ICommand UpdateWifiFirmwareCommand { get; }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// Reads the camera's versions and the shipped ones. There is no device id: the camera is
        /// the one RestHelper is connected to.
        /// </summary>
        protected override async Task CreateAsync()
        {
            ResumeJobs();
            WifiAvailableVersion = FirmwareUpdateHelper.Instance.GetShippedWifiVersion().Trim();
            CameraAvailableVersion = FirmwareUpdateHelper.Instance.GetShippedCameraVersion().Trim();

            try
            {
                WifiCurrentVersion = (await RestHelper.Instance.GetWifiFirmwareAsync(NewJobToken())).Version;
                IsWifiUpdateAvailable = FirmwareUpdateHelper.Instance.CheckWifiUpdateAvailable(WifiCurrentVersion, WifiAvailableVersion);
                CameraCurrentVersion = (await RestHelper.Instance.GetCameraFirmwareAsync(NewJobToken())).Version;
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        #endregion
    }
}
