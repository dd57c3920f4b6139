/*
 * Fills a camera's overview page. Recording mode and photo and video resolution come from the
 * device stored in the database, while battery level, storage figures and the camera clock come
 * from three REST calls made in turn. The stored MAC address is handed to RestHelper before those
 * calls. Each value is written to its bound property as soon as it arrives, and any failure goes
 * to RaiseError.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Resources.Localization;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels
{
    /// <summary>
    /// Overview of a connected camera: mode and resolutions as stored, battery, storage and clock
    /// as the camera reports them.
    /// </summary>
    public class OverviewViewModel : BaseViewModel
    {
        #region *** Fields ***

        private string _recordingMode;
        private string _batteryChargeLevel;
        private string _storageCapacity;
        private string _storageAvailable;
        private string _storagePhotos;
        private string _storageVideos;
        private string _photoResolution;
        private string _videoResolution;
        private string _dateTimeLastRecord;

        #endregion

        #region *** Properties ***

        public int DeviceId { get; set; }

        public string RecordingMode
        {
            get => _recordingMode;
            set => SetProperty(ref _recordingMode, value);
        }

        public string BatteryChargeLevel
        {
            get => _batteryChargeLevel;
            set => SetProperty(ref _batteryChargeLevel, value);
        }

        public string StorageCapacity
        {
            get => _storageCapacity;
            set => SetProperty(ref _storageCapacity, value);
        }

        public string StorageAvailable
        {
            get => _storageAvailable;
            set => SetProperty(ref _storageAvailable, value);
        }

        /// <summary>
        /// Count and size of the photos, e.g. "12 Fotos (30 MB)".
        /// </summary>
        public string StoragePhotos
        {
            get => _storagePhotos;
            set => SetProperty(ref _storagePhotos, value);
        }

        public string StorageVideos
        {
            get => _storageVideos;
            set => SetProperty(ref _storageVideos, value);
        }

        public string PhotoResolution
        {
            get => _photoResolution;
            set => SetProperty(ref _photoResolution, value);
        }

        public string VideoResolution
        {
            get => _videoResolution;
            set => SetProperty(ref _videoResolution, value);
        }

        /// <summary>
        /// The camera's clock (row "System time").
        /// </summary>
        public string DateTimeLastRecord
        {
            get => _dateTimeLastRecord;
            set => SetProperty(ref _dateTimeLastRecord, value);
        }

        public ICommand CreateCommand { get; }
        public ICommand DisappearingCommand { get; }

        #endregion

        #region *** Constructors ***

        public OverviewViewModel()
        {
            CreateCommand = new ThrottledCommandAsync(LoadOverviewAsync);
            DisappearingCommand = new Command(CancelJobs);
        }

        #endregion

        #region *** Private and Protected Methods ***

        private async Task LoadOverviewAsync()
        {
            try
            {
                using (var db = new DatabaseConnector())
                {
                    // If no device is returned, the access to device.Settings below throws, and
                    // the catch reports it.
                    var device = await db.GetDeviceByIdAsync(DeviceId);

                    // GetEnumDisplayName turns each stored enum value into its display text.
                    RecordingMode = device.Settings.Recording.Mode.GetEnumDisplayName();
                    PhotoResolution = device.Settings.Photo.Size.GetEnumDisplayName();
                    VideoResolution = device.Settings.Video.Size.GetEnumDisplayName();
                    // The stored MAC bytes are converted to a string and set on RestHelper before
                    // any of the REST calls below.
                    RestHelper.Instance.NeededMacAddress = RestHelper.Instance.ConvertMacAddressFromByteToString(device.DeviceMac);
                }

                // One token from NewJobToken serves all three requests, and the Disappearing
                // command calls CancelJobs.
                var token = NewJobToken();
                var battery = await RestHelper.Instance.GetBatteryAsync(token);
                // For example, a reported 80 shows as "80 %".
                BatteryChargeLevel = $"{battery.Battery} %";

                // If this call or a later one fails, the values already set stay shown and the
                // rest keep their previous values.
                var storage = await RestHelper.Instance.GetStorageAsync(token);
                StorageCapacity = FormatStorageSize(storage.Capacity);
                StorageAvailable = FormatStorageSize(storage.Available);
                StoragePhotos = $"{storage.CountPhotos} {AppResources.Overview_Photos_Many} ({FormatStorageSize(storage.SizePhotos)})";
                StorageVideos = $"{storage.CountVideos} {AppResources.Overview_Videos_Many} ({FormatStorageSize(storage.SizeVideos)})";

                var time = await RestHelper.Instance.GetTimeAsync(token);
                // Time is in Unix seconds. It becomes local time, formatted with the current
                // culture's "g" pattern of short date and short time.
                DateTimeLastRecord = DateTimeOffset.FromUnixTimeSeconds(time.Time).LocalDateTime.ToString("g");
            }
            catch (Exception ex)
            {
                // Errors from the database and from any of the three requests all end here.
                RaiseError(ex);
            }
        }

        #endregion
    }
}
