using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.Models.Database;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels
{
    /// <summary>
    /// One camera: its state, the way to overview, media and settings, and the disconnect.
    /// Settings and storage read from a connected camera are written to the database.
    /// </summary>
    public class DeviceViewModel : BaseViewModel
    {
        #region *** Constants ***

        /// <summary>
        /// A battery level in percent at or below this is shown in the warning colour.
        /// </summary>
        private const int BatteryLowLevel = 20;

        #endregion

        #region *** Fields ***

        private string _name;
        private bool _isConnected;
        private ImageSource _deviceImageSource;
        private string _recordingMode;
        private string _batteryChargeLevel;
        private bool _isBatteryChargeLow;
        private string _availableStorageLevel;
        private int _storageId;
        private bool _isWifiFirmwareChecked;

        #endregion

        #region *** Events ***

        public event EventHandler OnNavigateOverviewPage;
        public event EventHandler<StorageEventArgs> OnNavigateMediaTabbedPage;
        public event EventHandler<StorageEventArgs> OnNavigateSettingsMainPage;
        public event EventHandler OnNavigateBackToStartPage;
        public event EventHandler OnShowDisconnectInfoDialog;
        public event EventHandler<ShowWaitingDialogEventArgs> OnShowWaitingDialog;
        public event EventHandler OnNavigateWifiFwUpdatePage;
        public event EventHandler OnShowDisconnectDialog;

        #endregion

        #region *** Properties ***

        public int DeviceId { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        /// True while the camera answers the ping with its MAC; only then can it be disconnected.
        /// </summary>
        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                if (SetProperty(ref _isConnected, value))
                    DisconnectCameraCommand.ChangeCanExecute();
            }
        }

        public ImageSource DeviceImageSource
        {
            get => _deviceImageSource;
            set => SetProperty(ref _deviceImageSource, value);
        }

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

        public bool IsBatteryChargeLow
        {
            get => _isBatteryChargeLow;
            set => SetProperty(ref _isBatteryChargeLow, value);
        }

        public string AvailableStorageLevel
        {
            get => _availableStorageLevel;
            set => SetProperty(ref _availableStorageLevel, value);
        }

        public ICommand AppearingCommand { get; }
        public ICommand DisappearingCommand { get; }
        public ICommand BackButtonCommand { get; }
        public ICommand OpenOverviewPageCommand { get; }
        public ICommand OpenMediaTabbedPageCommand { get; }
        public ICommand OpenSettingsMainPageCommand { get; }
        public Command DisconnectCameraCommand { get; }

        #endregion

        #region *** Constructors ***

        public DeviceViewModel()
        {
            DisconnectCameraCommand = new Command(async () => await DisconnectCameraAsync(), () => IsConnected);
            AppearingCommand = new ThrottledCommandAsync(LoadDeviceAsync);
            DisappearingCommand = new Command(CancelJobs);
            BackButtonCommand = new ThrottledCommand(() => RaiseOnMainThread(() => OnNavigateBackToStartPage?.Invoke(this, EventArgs.Empty)));
            OpenOverviewPageCommand = new ThrottledCommand(() => RaiseOnMainThread(() => OnNavigateOverviewPage?.Invoke(this, EventArgs.Empty)));
            OpenMediaTabbedPageCommand = new ThrottledCommandAsync(OpenMediaTabbedPageAsync);
            OpenSettingsMainPageCommand = new ThrottledCommand(() => RaiseOnMainThread(() => OnNavigateSettingsMainPage?.Invoke(this, new StorageEventArgs(_storageId))));

            // The disconnect dialog is a popup, so the page does not appear again when it closes.
            MessagingCenter.Subscribe<DisconnectDialogViewModel, int>(this, DisconnectDialogViewModel.DisconnectedMessage, async (sender, deviceId) =>
            {
                if (deviceId == DeviceId)
                    await LoadDeviceAsync();
            });
        }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// Shows the stored state, then checks the connection. A connected camera is checked once
        /// for the important WiFi firmware update, and its settings, battery and storage are read
        /// and stored.
        /// </summary>
        private async Task LoadDeviceAsync()
        {
            ResumeJobs();

            try
            {
                using (var db = new DatabaseConnector())
                {
                    var device = await db.GetDeviceByIdAsync(DeviceId);

                    // A new instance, so an image changed in the settings is loaded again.
                    DeviceImageSource = new DatabaseDeviceInfoImageSource { DeviceId = DeviceId };
                    ShowDevice(device, device.Storages.OrderBy(s => s.Id).LastOrDefault());

                    RestHelper.Instance.NeededMacAddress = RestHelper.Instance.ConvertMacAddressFromByteToString(device.DeviceMac);
                    IsConnected = await RestHelper.Instance.IsConnectedAsync();
                    if (!IsConnected)
                    {
                        BatteryChargeLevel = "-";
                        IsBatteryChargeLow = false;
                        return;
                    }

                    if (!_isWifiFirmwareChecked)
                    {
                        _isWifiFirmwareChecked = true;
                        if (await FirmwareUpdateHelper.Instance.CheckNeedsImportantWifiUpdateAsync())
                        {
                            RaiseOnMainThread(() => OnNavigateWifiFwUpdatePage?.Invoke(this, EventArgs.Empty));
                            return;
                        }
                    }

                    var token = NewJobToken();
                    var restSettings = await RestHelper.Instance.GetSettingsAsync(token);
                    var battery = await RestHelper.Instance.GetBatteryAsync(token);
                    var restStorage = await RestHelper.Instance.GetStorageAsync(token);

                    RestDbConverter.ConvertRestSettingsToDbSettings(restSettings, device.Settings);
                    await db.UpdateSettingsAsync(device.Settings);

                    var storage = device.Storages.FirstOrDefault(s => s.CardId == restStorage.CardId);
                    if (storage == null)
                    {
                        storage = RestDbConverter.ConvertRestStorageToDbStorage(restStorage, new DbStorage { DeviceId = DeviceId });
                        await db.AddStorageAsync(storage);
                    }
                    else
                    {
                        RestDbConverter.ConvertRestStorageToDbStorage(restStorage, storage);
                        await db.UpdateStorageAsync(storage);
                    }

                    ShowDevice(device, storage);
                    BatteryChargeLevel = $"{battery.Battery} %";
                    IsBatteryChargeLow = battery.Battery <= BatteryLowLevel;
                }
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        /// <summary>
        /// Name, recording mode and storage (free of total) as stored; storage is the card last
        /// seen in the camera, which Media and Settings open.
        /// </summary>
        private void ShowDevice(DbDevice device, DbStorage storage)
        {
            Name = device.Settings.DeviceInfos.Name;
            RecordingMode = device.Settings.Recording.Mode.GetEnumDisplayName();

            if (storage != null)
            {
                _storageId = storage.Id;
                AvailableStorageLevel = $"{FormatStorageSize(storage.Available)} / {FormatStorageSize(storage.Capacity)}";
            }
        }

        /// <summary>
        /// While the camera is busy the waiting dialog is shown; the media open once it is idle.
        /// </summary>
        private async Task OpenMediaTabbedPageAsync()
        {
            try
            {
                var token = NewJobToken(BusyTimeoutInMs);
                if ((await RestHelper.Instance.GetBusy(token)).Busy)
                {
                    RaiseOnMainThread(() => OnShowWaitingDialog?.Invoke(this, new ShowWaitingDialogEventArgs(true)));
                    try
                    {
                        await WaitWhileBusyAsync(token);
                    }
                    finally
                    {
                        RaiseOnMainThread(() => OnShowWaitingDialog?.Invoke(this, new ShowWaitingDialogEventArgs(false)));
                    }
                }

                RaiseOnMainThread(() => OnNavigateMediaTabbedPage?.Invoke(this, new StorageEventArgs(_storageId)));
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        /// <summary>
        /// The first disconnect of each camera shows the hint how the connection ends; the flag is
        /// kept in the database. Then the disconnect dialog opens.
        /// </summary>
        private async Task DisconnectCameraAsync()
        {
            try
            {
                using (var db = new DatabaseConnector())
                {
                    var device = await db.GetDeviceByIdAsync(DeviceId);
                    if (!device.DisconnectHintShown)
                    {
                        device.DisconnectHintShown = true;
                        await db.UpdateDeviceAsync(device);
                        RaiseOnMainThread(() => OnShowDisconnectInfoDialog?.Invoke(this, EventArgs.Empty));
                    }
                }

                RaiseOnMainThread(() => OnShowDisconnectDialog?.Invoke(this, EventArgs.Empty));
            }
            catch (Exception ex)
            {
                RaiseError(ex, ErrorCodes.General);
            }
        }

        #endregion
    }
}
