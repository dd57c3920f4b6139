/*
 * Stored system options for one DbSettings row: beep, advertising and sleep timing values, IR
 * light, auto-off, lighting time and language.
 */
using System.ComponentModel.DataAnnotations;

namespace WildlifeCamera.Models.Database
{
    public class DbSystem
    {
        public DbSystem() { }


        [Key]
        public int Id { get; set; }
        public int SettingsId { get; set; }
        public DbSettings Settings { get; set; }
        public bool BeepSound { get; set; }
        public int Advertising { get; set; }
        /// <summary>
        /// Flag paired with DeepSleepLevel; AutoOffEnabled and LightingTimeEnabled pair with their
        /// values the same way.
        /// </summary>
        public bool DeepSleepLevelEnabled { get; set; }
        public DbDeepSleep DeepSleepLevel { get; set; }
        /// <summary>
        /// Plain integers, like the matching fields of the REST DeepSleeps type.
        /// </summary>
        public int SleepNormalFast { get; set; }
        public int SleepNormalSlow { get; set; }
        public int SleepNormalThreshold { get; set; }
        public DbIrLight IrLight { get; set; }
        public bool AutoOffEnabled { get; set; }
        public DbAutoOff AutoOff { get; set; }
        public bool LightingTimeEnabled { get; set; }
        public DbLightingTime LightingTime { get; set; }
        public DbLanguage Language { get; set; }
    }
}
