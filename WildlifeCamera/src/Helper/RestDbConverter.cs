/*
 * Converts camera settings, storage figures and file records between REST models and database
 * models. For settings, enum fields map to REST ints or strings through the attributes read in
 * ExtensionMethods. Booleans map to 1 or 0, and TimeSpans map to whole seconds or "hh:mm" text.
 * The REST-to-database methods change the database object passed in and return that same object;
 * the other two methods build new objects.
 */
using System;
using WildlifeCamera.Models.Database;
using WildlifeCamera.Models.Rest;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.Helper
{
    public static class RestDbConverter
    {
        /// <summary>
        /// Overwrites the fields of dbSettings in place. A REST value that no enum member maps to
        /// is replaced by the fixed fallback passed to RestIntToEnum or RestStringToEnum.
        /// </summary>
        public static DbSettings ConvertRestSettingsToDbSettings(Settings restSettings, DbSettings dbSettings)
        {
            if (restSettings is null)
            {
                throw new ArgumentNullException(nameof(restSettings));
            }

            if (dbSettings is null)
            {
                throw new ArgumentNullException(nameof(dbSettings));
            }

            // A blank or whitespace-only name keeps the stored name. Any other name is stored as
            // received, without trimming.
            if (!string.IsNullOrEmpty(restSettings.Name.Trim()))
            {
                dbSettings.DeviceInfos.Name = restSettings.Name;
            }

            dbSettings.Recording.Mode = restSettings.Mode.RestIntToEnum(DbRecordingMode.Photo);
            // REST durations are whole seconds; for example, Delay 30 becomes a TimeSpan of 30
            // seconds.
            dbSettings.Recording.Delay = TimeSpan.FromSeconds(restSettings.Delay);

            dbSettings.Photo.Size = restSettings.PhotoSize.RestStringToEnum(DbPhotoSize._05MP);
            dbSettings.Photo.Count = restSettings.PhotoCount;
            // Only exactly 1 counts as true here; 0, 2 or any other value gives false.
            dbSettings.Photo.IntervalEnabled = restSettings.IntervalEnabled == 1;
            dbSettings.Photo.IntervalLength = TimeSpan.FromSeconds(restSettings.IntervalLength);

            dbSettings.Video.Size = restSettings.VideoSize.RestStringToEnum(DbVideoSize._720x480_30fps);
            dbSettings.Video.Length = restSettings.VideoLength;
            dbSettings.Video.RecordSound = restSettings.RecordSound == 1;

            dbSettings.Time.Enabled = restSettings.Timing.Enabled == 1;
            // The timing strings are parsed as times of day, so "06:30" becomes 6 hours 30
            // minutes. Malformed text makes TimeSpan.Parse throw FormatException.
            dbSettings.Time.Start1 = TimeSpan.Parse(restSettings.Timing.Start1);
            dbSettings.Time.Stop1 = TimeSpan.Parse(restSettings.Timing.Stop1);
            dbSettings.Time.Start2 = TimeSpan.Parse(restSettings.Timing.Start2);
            dbSettings.Time.Stop2 = TimeSpan.Parse(restSettings.Timing.Stop2);
            dbSettings.Time.Format = restSettings.TimeFormat.RestIntToEnum(DbTimeFormat._24Hours);
            dbSettings.Time.StampEnabled = restSettings.TimeStamp == 1;

            dbSettings.System.BeepSound = restSettings.BeepSound == 1;
            dbSettings.System.Advertising = restSettings.DeepSleep.Advertising;
            dbSettings.System.SleepNormalSlow = restSettings.DeepSleep.SleepNormalSlow;
            dbSettings.System.SleepNormalFast = restSettings.DeepSleep.SleepNormalFast;
            dbSettings.System.SleepNormalThreshold = restSettings.DeepSleep.SleepNormalThreshold;

            dbSettings.System.IrLight = restSettings.IrLight.RestIntToEnum(DbIrLight.Auto);

            // A REST AutoOff of 0 means disabled. The stored choice then becomes whichever member
            // maps to 0, or _3Min if none does.
            dbSettings.System.AutoOffEnabled = restSettings.AutoOff != 0;
            dbSettings.System.AutoOff = restSettings.AutoOff.RestIntToEnum(DbAutoOff._3Min);

            // LightingTime follows the same rule: 0 clears the enabled flag and the enum falls
            // back to _1Min unless a member maps to 0.
            dbSettings.System.LightingTimeEnabled = restSettings.LightingTime != 0;
            dbSettings.System.LightingTime = restSettings.LightingTime.RestIntToEnum(DbLightingTime._1Min);

            dbSettings.System.Language = restSettings.Language.RestStringToEnum(DbLanguage.EN);

            return dbSettings;
        }

        public static Settings ConvertDbSettingsToRestSettings(DbSettings dbSettings)
        {
            if (dbSettings is null)
            {
                throw new ArgumentNullException(nameof(dbSettings));
            }

            // Builds a new REST model. The fractional seconds of Delay and IntervalLength are
            // truncated, so 90.7 seconds is sent as 90. AutoOff and LightingTime are sent as 0
            // when disabled, whatever enum value is stored. When timing is off, all four times are
            // sent as "00:00"; otherwise they use the "hh:mm" format that the REST-to-database
            // direction parses. A blank device name is replaced by the localized default camera
            // name.
            Settings restSettings = new Settings
            {
                Mode = dbSettings.Recording.Mode.GetRestIntValue(),
                PhotoSize = dbSettings.Photo.Size.GetRestStringValue(),
                VideoSize = dbSettings.Video.Size.GetRestStringValue(),
                PhotoCount = dbSettings.Photo.Count,
                VideoLength = dbSettings.Video.Length,
                Delay = (int)dbSettings.Recording.Delay.TotalSeconds,
                IntervalEnabled = dbSettings.Photo.IntervalEnabled ? 1 : 0,
                IntervalLength = (int)dbSettings.Photo.IntervalLength.TotalSeconds,
                BeepSound = dbSettings.System.BeepSound ? 1 : 0,
                RecordSound = dbSettings.Video.RecordSound ? 1 : 0,
                AutoOff = dbSettings.System.AutoOffEnabled ? dbSettings.System.AutoOff.GetRestIntValue() : 0,
                LightingTime = dbSettings.System.LightingTimeEnabled ? dbSettings.System.LightingTime.GetRestIntValue() : 0,
                IrLight = dbSettings.System.IrLight.GetRestIntValue(),
                DeepSleep = new DeepSleeps
                {
                    Advertising = dbSettings.System.Advertising,
                    SleepNormalSlow = dbSettings.System.SleepNormalSlow,
                    SleepNormalFast = dbSettings.System.SleepNormalFast,
                    SleepNormalThreshold = dbSettings.System.SleepNormalThreshold
                },
                Timing = new Timings
                {
                    Enabled = dbSettings.Time.Enabled ? 1 : 0,
                    Start1 = dbSettings.Time.Enabled ? dbSettings.Time.Start1.ToString(@"hh\:mm") : "00:00",
                    Stop1 = dbSettings.Time.Enabled ? dbSettings.Time.Stop1.ToString(@"hh\:mm") : "00:00",
                    Start2 = dbSettings.Time.Enabled ? dbSettings.Time.Start2.ToString(@"hh\:mm") : "00:00",
                    Stop2 = dbSettings.Time.Enabled ? dbSettings.Time.Stop2.ToString(@"hh\:mm") : "00:00"
                },
                TimeFormat = dbSettings.Time.Format.GetRestIntValue(),
                TimeStamp = dbSettings.Time.StampEnabled ? 1 : 0,
                Name = string.IsNullOrEmpty(dbSettings.DeviceInfos.Name.Trim()) ? AppResources.SettingsDefaultCameraName : dbSettings.DeviceInfos.Name,
                Language = dbSettings.System.Language.GetRestStringValue()
            };

            return restSettings;
        }

        /// <summary>
        /// Copies the storage counters onto the existing dbStorage and returns it. Null arguments
        /// throw ArgumentNullException.
        /// </summary>
        public static DbStorage ConvertRestStorageToDbStorage(Storage restStorage, DbStorage dbStorage)
        {
            if (restStorage is null)
            {
                throw new ArgumentNullException(nameof(restStorage));
            }

            if (dbStorage is null)
            {
                throw new ArgumentNullException(nameof(dbStorage));
            }

            dbStorage.CardId = restStorage.CardId;
            dbStorage.Capacity = restStorage.Capacity;
            dbStorage.Available = restStorage.Available;
            dbStorage.CountPhotos = restStorage.CountPhotos;
            dbStorage.CountVideos = restStorage.CountVideos;
            dbStorage.SizePhotos = restStorage.SizePhotos;
            dbStorage.SizeVideos = restStorage.SizeVideos;

            return dbStorage;
        }

        public static DbFileInfo ConvertRestFileInfoToDbFileInfo(FileInfo restFileInfo)
        {
            if (restFileInfo is null)
                throw new ArgumentNullException(nameof(restFileInfo));

            // Type is cast directly to DbFileType without checking that the value is defined.
            // TimeStamp is read as seconds after the Unix epoch in UTC and converted to the
            // device's local time; for example, 3600 becomes one hour after the epoch.
            DbFileInfo dbFileInfo = new DbFileInfo
            {
                FileId = restFileInfo.Id,
                Type = (DbFileType)restFileInfo.Type,
                Name = restFileInfo.Name,
                TimeStamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(restFileInfo.TimeStamp).ToLocalTime(),
                Size = restFileInfo.Size
            };

            return dbFileInfo;
        }
    }
}
