/*
 * Holds the camera's time settings for editing: ReadSettings copies the recording switch, both
 * time windows, the time format and the stamp flag from settings.Time into bindable properties,
 * and WriteSettings copies them back field by field. The time format is kept as a list position,
 * so the enum value is cast to int on reading and back to DbTimeFormat on writing.
 */
using System;
using System.Collections.Generic;
using WildlifeCamera.Models.Database;

namespace WildlifeCamera.ViewModels.Settings
{
    /// <summary>
    /// Time settings: the two recording time windows, the time format and the time stamp on
    /// pictures.
    /// </summary>
    public class SettingsTimeViewModel : SettingsBaseViewModel
    {
        #region *** Fields ***

        private bool _enabled;
        /// <summary>
        /// Start1 with Stop1 and Start2 with Stop2 bound the two windows; the values pass through
        /// unchanged between settings.Time and the page.
        /// </summary>
        private TimeSpan _start1;
        private TimeSpan _stop1;
        private TimeSpan _start2;
        private TimeSpan _stop2;
        private int _formatIndex;
        /// <summary>
        /// Built once per instance; FormatIndex picks an entry by position, so the list's order and
        /// the enum's values must stay aligned.
        /// </summary>
        private List<string> _formatsList = GetDisplayNames<DbTimeFormat>();
        private bool _stampEnabled;

        #endregion

        #region *** Properties ***

        /// <summary>
        /// Records only inside the two time windows when true.
        /// </summary>
        public bool Enabled
        {
            get => _enabled;
            set => SetProperty(ref _enabled, value);
        }

        public TimeSpan Start1
        {
            get => _start1;
            set => SetProperty(ref _start1, value);
        }

        public TimeSpan Stop1
        {
            get => _stop1;
            set => SetProperty(ref _stop1, value);
        }

        public TimeSpan Start2
        {
            get => _start2;
            set => SetProperty(ref _start2, value);
        }

        public TimeSpan Stop2
        {
            get => _stop2;
            set => SetProperty(ref _stop2, value);
        }

        /// <summary>
        /// Texts of DbTimeFormat in enum order; the index is the enum value.
        /// </summary>
        public List<string> FormatsList
        {
            get => _formatsList;
            set => SetProperty(ref _formatsList, value);
        }

        public int FormatIndex
        {
            get => _formatIndex;
            set => SetProperty(ref _formatIndex, value);
        }

        public bool StampEnabled
        {
            get => _stampEnabled;
            set => SetProperty(ref _stampEnabled, value);
        }

        #endregion

        #region *** Private and Protected Methods ***

        protected override void ReadSettings(DbSettings settings)
        {
            Enabled = settings.Time.Enabled;
            Start1 = settings.Time.Start1;
            Stop1 = settings.Time.Stop1;
            Start2 = settings.Time.Start2;
            Stop2 = settings.Time.Stop2;
            // Example: a stored format whose enum value is 2 gives FormatIndex 2, which selects
            // the third text of FormatsList.
            FormatIndex = (int)settings.Time.Format;
            StampEnabled = settings.Time.StampEnabled;
        }

        protected override void WriteSettings(DbSettings settings)
        {
            settings.Time.Enabled = Enabled;
            settings.Time.Start1 = Start1;
            settings.Time.Stop1 = Stop1;
            settings.Time.Start2 = Start2;
            settings.Time.Stop2 = Stop2;
            // The user's choice reaches settings.Time only through this cast from the selected
            // position to the enum value.
            settings.Time.Format = (DbTimeFormat)FormatIndex;
            settings.Time.StampEnabled = StampEnabled;
        }

        #endregion
    }
}
