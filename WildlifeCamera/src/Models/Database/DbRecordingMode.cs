/*
 * Recording modes photo, video or both, sent over REST as 0, 1 and 2, each with a display key.
 */
using WildlifeCamera.Helper;

namespace WildlifeCamera.Models.Database
{
    public enum DbRecordingMode
    {
        [RestIntValue(0)]
        [EnumDisplayName("SettingsRecording_Mode_Photo")]
        Photo,
        [RestIntValue(1)]
        [EnumDisplayName("SettingsRecording_Mode_Video")]
        Video,
        [RestIntValue(2)]
        [EnumDisplayName("SettingsRecording_Mode_PhotoVideo")]
        PhotoVideo
    }
}
