using System;
using System.Collections.Generic;
using System.Linq;
using WildlifeCamera.Models.Database;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.ViewModels.Settings
{
    /// <summary>
    /// Video settings: resolution, length in seconds and sound recording.
    /// </summary>
    public class SettingsVideoViewModel : SettingsBaseViewModel
    {
        #region *** Fields ***

        /// <summary>
        /// Video lengths in seconds offered in LengthsList, in list order.
        /// </summary>
        private static readonly int[] Lengths = { 5, 10, 15, 20, 30, 45, 60 };

        private int _sizeIndex;
        private string _length;
        private bool _recordSoundEnabled;

        #endregion

        #region *** Properties ***

        /// <summary>
        /// Texts of DbVideoSize in enum order; the index is the enum value.
        /// </summary>
        public List<string> SizesList { get; } = GetDisplayNames<DbVideoSize>();

        public int SizeIndex
        {
            get => _sizeIndex;
            set
            {
                if (SetProperty(ref _sizeIndex, value))
                {
                    OnPropertyChanged(nameof(ShowVideoDownloadWarning));
                }
            }
        }

        /// <summary>
        /// Any size above the smallest one gets the hint on length, quality and battery.
        /// </summary>
        public bool ShowVideoDownloadWarning => SizeIndex > 0;

        /// <summary>
        /// "5 seconds", "10 seconds", ...
        /// </summary>
        public List<string> LengthsList { get; } = Lengths.Select(x => x + " " + AppResources.SettingsVideo_Length_Seconds).ToList();

        /// <summary>
        /// The selected entry of LengthsList.
        /// </summary>
        public string Length
        {
            get => _length;
            set => SetProperty(ref _length, value);
        }

        public bool RecordSoundEnabled
        {
            get => _recordSoundEnabled;
            set => SetProperty(ref _recordSoundEnabled, value);
        }

        #endregion

        #region *** Private and Protected Methods ***

        protected override void ReadSettings(DbSettings settings)
        {
            SizeIndex = (int)settings.Video.Size;
            int lengthIndex = Array.IndexOf(Lengths, settings.Video.Length);
            Length = lengthIndex >= 0 ? LengthsList[lengthIndex] : null;
            RecordSoundEnabled = settings.Video.RecordSound;
        }

        protected override void WriteSettings(DbSettings settings)
        {
            settings.Video.Size = (DbVideoSize)SizeIndex;
            // Without a selection the stored length is kept.
            int lengthIndex = LengthsList.IndexOf(Length);
            if (lengthIndex >= 0)
            {
                settings.Video.Length = Lengths[lengthIndex];
            }
            settings.Video.RecordSound = RecordSoundEnabled;
        }

        #endregion
    }
}
