/*
 * Maps the stored recording delay onto minute and second pickers, and the recording mode onto an
 * index, then writes them back. The delay is split when read and rebuilt as a TimeSpan with zero
 * hours when written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WildlifeCamera.Models.Database;

namespace WildlifeCamera.ViewModels.Settings
{
    /// <summary>
    /// Recording settings: the delay after a trigger (minutes and seconds) and the recording mode.
    /// </summary>
    public class SettingsRecordingViewModel : SettingsBaseViewModel
    {
        #region *** Fields ***

        private int _delayMinute;
        private int _delaySecond;
        private int _modeIndex;
        private List<string> _modesList = GetDisplayNames<DbRecordingMode>();

        #endregion

        #region *** Properties ***

        public List<int> DelayMinutesList { get; } = Enumerable.Range(0, 60).ToList();

        public List<int> DelaySecondsList { get; } = Enumerable.Range(0, 60).ToList();

        public int DelayMinute
        {
            get => _delayMinute;
            set => SetProperty(ref _delayMinute, value);
        }

        public int DelaySecond
        {
            get => _delaySecond;
            set => SetProperty(ref _delaySecond, value);
        }

        /// <summary>
        /// Texts of DbRecordingMode in enum order; the index is the enum value.
        /// </summary>
        public List<string> ModesList
        {
            get => _modesList;
            set => SetProperty(ref _modesList, value);
        }

        public int ModeIndex
        {
            get => _modeIndex;
            set => SetProperty(ref _modeIndex, value);
        }

        #endregion

        #region *** Private and Protected Methods ***

        protected override void ReadSettings(DbSettings settings)
        {
            // The cast drops the fraction of TotalMinutes. A 90-second delay gives 1 here, and
            // Seconds below gives 30.
            DelayMinute = (int)settings.Recording.Delay.TotalMinutes;
            DelaySecond = settings.Recording.Delay.Seconds;
            // The enum value itself is the index, and the same cast is reversed in WriteSettings.
            ModeIndex = (int)settings.Recording.Mode;
        }

        protected override void WriteSettings(DbSettings settings)
        {
            // Minute 2 and second 15 become 00:02:15. Because the hours are zero, the stored delay
            // is built from these two pickers alone.
            settings.Recording.Delay = new TimeSpan(0, DelayMinute, DelaySecond);
            settings.Recording.Mode = (DbRecordingMode)ModeIndex;
        }

        #endregion
    }
}
