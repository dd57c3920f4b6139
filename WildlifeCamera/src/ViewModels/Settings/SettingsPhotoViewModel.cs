/*
 * Maps the stored photo settings onto picker state and back. ReadSettings turns the size into an
 * index, the photo count into one of the CountsList texts, and the interval into separate hour,
 * minute and second values. WriteSettings reverses each of these. Counts and CountsList share
 * their indexes, so an index found in one picks the matching entry in the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WildlifeCamera.Models.Database;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.ViewModels.Settings
{
    /// <summary>
    /// Photo settings: resolution, photos per trigger and the interval between them.
    /// </summary>
    public class SettingsPhotoViewModel : SettingsBaseViewModel
    {
        #region *** Fields ***

        /// <summary>
        /// Photos per trigger offered in CountsList, in list order.
        /// </summary>
        private static readonly int[] Counts = { 1, 2, 3 };

        /// <summary>
        /// Holds the DbPhotoSize value as an int; both ReadSettings and WriteSettings cast it
        /// directly.
        /// </summary>
        private int _sizeIndex;
        private string _count;
        private bool _intervalEnabled;
        private int _intervalHour;
        private int _intervalMinute;
        private int _intervalSecond;

        #endregion

        #region *** Properties ***

        /// <summary>
        /// Texts of DbPhotoSize in enum order; the index is the enum value.
        /// </summary>
        public List<string> SizesList { get; } = GetDisplayNames<DbPhotoSize>();

        public int SizeIndex
        {
            get => _sizeIndex;
            set => SetProperty(ref _sizeIndex, value);
        }

        /// <summary>
        /// "1 photo", "2 photos", ...
        /// </summary>
        public List<string> CountsList { get; } = Counts.Select(x => x + " " + (x == 1 ? AppResources.SettingsPhoto_Count_Photo_One : AppResources.SettingsPhoto_Count_Photo_Many)).ToList();

        /// <summary>
        /// The selected entry of CountsList.
        /// </summary>
        public string Count
        {
            get => _count;
            set => SetProperty(ref _count, value);
        }

        public bool IntervalEnabled
        {
            get => _intervalEnabled;
            set => SetProperty(ref _intervalEnabled, value);
        }

        public List<int> IntervalHoursList { get; } = Enumerable.Range(0, 24).ToList();

        public List<int> IntervalMinutesList { get; } = Enumerable.Range(0, 60).ToList();

        public List<int> IntervalSecondsList { get; } = Enumerable.Range(0, 60).ToList();

        public int IntervalHour
        {
            get => _intervalHour;
            set => SetProperty(ref _intervalHour, value);
        }

        public int IntervalMinute
        {
            get => _intervalMinute;
            set => SetProperty(ref _intervalMinute, value);
        }

        public int IntervalSecond
        {
            get => _intervalSecond;
            set => SetProperty(ref _intervalSecond, value);
        }

        #endregion

        #region *** Private and Protected Methods ***

        protected override void ReadSettings(DbSettings settings)
        {
            SizeIndex = (int)settings.Photo.Size;
            // A stored count of 2 gives index 1 and selects the second text. A count missing from
            // Counts, such as 5, gives -1, which leaves Count null and the picker without a
            // selection.
            int countIndex = Array.IndexOf(Counts, settings.Photo.Count);
            Count = countIndex >= 0 ? CountsList[countIndex] : null;
            IntervalEnabled = settings.Photo.IntervalEnabled;
            // These are the TimeSpan's components, so each stays inside its list: hours 0–23,
            // minutes and seconds 0–59. For example, 1:30:05 gives 1, 30 and 5.
            IntervalHour = settings.Photo.IntervalLength.Hours;
            IntervalMinute = settings.Photo.IntervalLength.Minutes;
            IntervalSecond = settings.Photo.IntervalLength.Seconds;
        }

        protected override void WriteSettings(DbSettings settings)
        {
            settings.Photo.Size = (DbPhotoSize)SizeIndex;
            // Without a selection the stored count is kept.
            int countIndex = CountsList.IndexOf(Count);
            if (countIndex >= 0)
            {
                settings.Photo.Count = Counts[countIndex];
            }
            settings.Photo.IntervalEnabled = IntervalEnabled;
            // Hour 1, minute 30 and second 5 become 01:30:05, the same value that ReadSettings
            // split.
            settings.Photo.IntervalLength = new TimeSpan(IntervalHour, IntervalMinute, IntervalSecond);
        }

        #endregion
    }
}
