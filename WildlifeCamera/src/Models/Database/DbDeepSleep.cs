/*
 * Three deep-sleep levels, each tagged with a REST integer from 1 to 3, a display-name key and a
 * five-int array through IntArrayValue. The three arrays differ only in their third and fifth
 * entries.
 */
using WildlifeCamera.Helper;

namespace WildlifeCamera.Models.Database
{
    public enum DbDeepSleep
    {
        [RestIntValue(1)]
        [IntArrayValue(new int[] { 1000, 15000, 75000, 20, 25 })]
        [EnumDisplayName("SettingsSystem_DeepSleepLow")]
        _Low,
        [RestIntValue(2)]
        [IntArrayValue(new int[] { 1000, 15000, 90000, 20, 50 })]
        [EnumDisplayName("SettingsSystem_DeepSleepMedium")]
        _Medium,
        [RestIntValue(3)]
        [IntArrayValue(new int[] { 1000, 15000, 120000, 20, 100 })]
        [EnumDisplayName("SettingsSystem_DeepSleepHigh")]
        _High,
    }
}
