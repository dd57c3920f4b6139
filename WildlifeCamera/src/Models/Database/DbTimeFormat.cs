/*
 * Clock format choice, 12-hour or 24-hour, sent over REST as 0 or 1.
 */
using WildlifeCamera.Helper;

namespace WildlifeCamera.Models.Database
{
    public enum DbTimeFormat
    {
        [RestIntValue(0)]
        [EnumDisplayName("SettingsTime_Format_12Hours")]
        _12Hours,
        [RestIntValue(1)]
        [EnumDisplayName("SettingsTime_Format_24Hours")]
        _24Hours
    }
}
