using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Models.Database;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.ViewModels.Settings
{
    /// <summary>
    /// System settings: IR light, beep, auto off, lighting time, deep sleep level, camera language,
    /// and formatting the camera's storage.
    /// </summary>
    public class SettingsSystemViewModel : SettingsBaseViewModel
    {
        #region *** Fields ***

        private int _irLightIndex;
        private List<string> _irLightsList = GetDisplayNames<DbIrLight>();
        private bool _beepSoundEnabled;
        private bool _autoOffEnabled;
        private int _autoOffIndex;
        private List<string> _autoOffList = GetMinuteTexts<DbAutoOff>(AppResources.SettingsSystem_AutoOff_Minutes);
        private bool _lightingTimeEnabled;
        private int _lightingTimeIndex;
        private List<string> _lightingTimesList = GetMinuteTexts<DbLightingTime>(AppResources.SettingsSystem_LightingTime_Minutes);
        private bool _deepSleepLevelEnabled;
        private int _deepSleepLevelIndex;
        private List<string> _deepSleepLevelList = GetDisplayNames<DbDeepSleep>();
        private string _translatedDeepSleepDescription = GetDeepSleepDescription(DbDeepSleep._Low);
        private int _languageIndex;
        private string _formatStorageInfos = AppResources.SettingsSystem_Format_Calculating;

        #endregion

        #region *** Events ***

        public event EventHandler OnFormatDeviceClicked;

        #endregion

        #region *** Constructors ***

        public SettingsSystemViewModel()
        {
            FormatCommand = new ThrottledCommand(() => RaiseOnMainThread(() => OnFormatDeviceClicked?.Invoke(this, EventArgs.Empty)));
            FormatConfirmedCameraCommand = new ThrottledCommandAsync(FormatCameraAsync);
        }

        #endregion

        #region *** Properties ***

        /// <summary>
        /// Id of the DbStorage (the camera's SD card) shown in the format section.
        /// </summary>
        public int StorageId { get; set; }

        public List<string> IrLightsList
        {
            get => _irLightsList;
            set => SetProperty(ref _irLightsList, value);
        }

        public int IrLightIndex
        {
            get => _irLightIndex;
            set => SetProperty(ref _irLightIndex, value);
        }

        public bool BeepSoundEnabled
        {
            get => _beepSoundEnabled;
            set => SetProperty(ref _beepSoundEnabled, value);
        }

        public bool AutoOffEnabled
        {
            get => _autoOffEnabled;
            set => SetProperty(ref _autoOffEnabled, value);
        }

        public List<string> AutoOffList
        {
            get => _autoOffList;
            set => SetProperty(ref _autoOffList, value);
        }

        public int AutoOffIndex
        {
            get => _autoOffIndex;
            set => SetProperty(ref _autoOffIndex, value);
        }

        public bool LightingTimeEnabled
        {
            get => _lightingTimeEnabled;
            set => SetProperty(ref _lightingTimeEnabled, value);
        }

        public List<string> LightingTimesList
        {
            get => _lightingTimesList;
            set => SetProperty(ref _lightingTimesList, value);
        }

        public int LightingTimeIndex
        {
            get => _lightingTimeIndex;
            set => SetProperty(ref _lightingTimeIndex, value);
        }

        public bool DeepSleepLevelEnabled
        {
            get => _deepSleepLevelEnabled;
            set => SetProperty(ref _deepSleepLevelEnabled, value);
        }

        public List<string> DeepSleepLevelList
        {
            get => _deepSleepLevelList;
            set => SetProperty(ref _deepSleepLevelList, value);
        }

        /// <summary>
        /// The DbDeepSleep level; the description follows it.
        /// </summary>
        public int DeepSleepLevelIndex
        {
            get => _deepSleepLevelIndex;
            set
            {
                if (SetProperty(ref _deepSleepLevelIndex, value) && value >= 0)
                {
                    TranslatedDeepSleepDescription = GetDeepSleepDescription((DbDeepSleep)value);
                }
            }
        }

        public string TranslatedDeepSleepDescription
        {
            get => _translatedDeepSleepDescription;
            set => SetProperty(ref _translatedDeepSleepDescription, value);
        }

        /// <summary>
        /// Texts of DbLanguage (the camera's menu language) in enum order.
        /// </summary>
        public List<string> LanguagesList { get; } = GetDisplayNames<DbLanguage>();

        public int LanguageIndex
        {
            get => _languageIndex;
            set => SetProperty(ref _languageIndex, value);
        }

        /// <summary>
        /// Available and total space of the storage, or a calculating hint while it is read.
        /// </summary>
        public string FormatStorageInfos
        {
            get => _formatStorageInfos;
            set => SetProperty(ref _formatStorageInfos, value);
        }

        #endregion

        #region *** Commands ***

        public ICommand FormatCommand { get; }

        /// <summary>
        /// Run by the page when the user confirms the format dialog.
        /// </summary>
        public ThrottledCommandAsync FormatConfirmedCameraCommand { get; }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// Loads the settings, then reads the storage figures from the camera.
        /// </summary>
        protected override async Task CreateAsync()
        {
            await base.CreateAsync();
            await UpdateStorageAsync();
        }

        protected override void ReadSettings(DbSettings settings)
        {
            DbSystem system = settings.System;
            IrLightIndex = (int)system.IrLight;
            BeepSoundEnabled = system.BeepSound;
            AutoOffEnabled = system.AutoOffEnabled;
            AutoOffIndex = (int)system.AutoOff;
            LightingTimeEnabled = system.LightingTimeEnabled;
            LightingTimeIndex = (int)system.LightingTime;
            DeepSleepLevelEnabled = system.DeepSleepLevelEnabled;
            DeepSleepLevelIndex = (int)system.DeepSleepLevel;
            LanguageIndex = (int)system.Language;
        }

        /// <summary>
        /// The deep sleep level is kept in the database only; the camera gets its sleep values.
        /// While deep sleep is off the camera's current values are posted unchanged.
        /// </summary>
        protected override void WriteSettings(DbSettings settings)
        {
            DbSystem system = settings.System;
            system.IrLight = (DbIrLight)IrLightIndex;
            system.BeepSound = BeepSoundEnabled;
            system.AutoOffEnabled = AutoOffEnabled;
            system.AutoOff = (DbAutoOff)AutoOffIndex;
            system.LightingTimeEnabled = LightingTimeEnabled;
            system.LightingTime = (DbLightingTime)LightingTimeIndex;
            system.DeepSleepLevelEnabled = DeepSleepLevelEnabled;
            system.DeepSleepLevel = (DbDeepSleep)DeepSleepLevelIndex;
            if (DeepSleepLevelEnabled)
            {
                int[] values = system.DeepSleepLevel.GetIntArrayValue();
                system.Advertising = values[0];
                system.SleepNormalFast = values[1];
                system.SleepNormalSlow = values[2];
                system.SleepNormalThreshold = values[3];
            }
            system.Language = (DbLanguage)LanguageIndex;
        }

        /// <summary>
        /// Formats the camera's storage once it is idle, drops the stored file infos of that
        /// storage and shows the new storage figures.
        /// </summary>
        private async Task FormatCameraAsync()
        {
            try
            {
                await WaitWhileBusyAsync(NewJobToken(BusyTimeoutInMs));
                await RestHelper.Instance.PostFormatAsync(NewJobToken());

                using (var db = new DatabaseConnector())
                {
                    await db.DeleteFileInfosAsync(await db.GetFilesInfosByStorageIdAsync(StorageId));
                }
            }
            catch (Exception ex)
            {
                RaiseError(ex);
                return;
            }

            await UpdateStorageAsync();
        }

        /// <summary>
        /// Reads the storage figures from the camera into the stored DbStorage and shows them. If
        /// the camera cannot be read, the stored figures are shown.
        /// </summary>
        private async Task UpdateStorageAsync()
        {
            FormatStorageInfos = AppResources.SettingsSystem_Format_Calculating;

            try
            {
                using (var db = new DatabaseConnector())
                {
                    DbStorage storage = await db.GetStorageByIdAsync(StorageId);
                    try
                    {
                        RestDbConverter.ConvertRestStorageToDbStorage(await RestHelper.Instance.GetStorageAsync(NewJobToken()), storage);
                        await db.UpdateStorageAsync(storage);
                    }
                    catch (Exception ex)
                    {
                        RaiseError(ex);
                    }

                    // The camera reports megabytes; shown in gigabytes.
                    FormatStorageInfos = string.Format("{0:0.0} {1} {2} {3:0.0} {1}", storage.Available / 1024.0, AppResources.SettingsSystem_Format_GB, AppResources.SettingsSystem_Format_AvailableFrom, storage.Capacity / 1024.0);
                }
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        /// <summary>
        /// The degree of deep sleep in percent is the last value of the level's array.
        /// </summary>
        private static string GetDeepSleepDescription(DbDeepSleep level)
        {
            return AppResources.SettingsSystem_DeepSleepLevel_Description + ": " + level.GetIntArrayValue()[4] + " %";
        }

        /// <summary>
        /// "3 minutes", "5 minutes", ... from the members' REST values.
        /// </summary>
        private static List<string> GetMinuteTexts<T>(string minutes) where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<Enum>().Select(x => x.GetRestIntValue() + " " + minutes).ToList();
        }

        #endregion
    }
}
