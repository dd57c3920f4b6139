/*
 * Video resolution and frame-rate choices. Each REST string packs width x height @ frames per
 * second, so "1920x1080@15" is 1920 by 1080 at 15 fps. Two members share 1920x1080 and differ only
 * in frame rate.
 */
using WildlifeCamera.Helper;

namespace WildlifeCamera.Models.Database
{
    public enum DbVideoSize
    {
        [RestStringValue("720x480@30")]
        [EnumDisplayName("SettingsVideo_Size_720x480_30fps")]
        _720x480_30fps,
        [RestStringValue("848x480@30")]
        [EnumDisplayName("SettingsVideo_Size_848x480_30fps")]
        _848x480_30fps,
        [RestStringValue("1280x720@30")]
        [EnumDisplayName("SettingsVideo_Size_1280x720_30fps")]
        _1280x720_30fps,
        [RestStringValue("1920x1080@15")]
        [EnumDisplayName("SettingsVideo_Size_1920x1080_15fps")]
        _1920x1080_15fps,
        [RestStringValue("1920x1080@30")]
        [EnumDisplayName("SettingsVideo_Size_1920x1080_30fps")]
        _1920x1080_30fps
    }
}
