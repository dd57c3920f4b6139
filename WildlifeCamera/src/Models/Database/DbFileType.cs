/*
 * Photo or video file type, sent over REST as 0 or 1.
 */
using WildlifeCamera.Helper;

namespace WildlifeCamera.Models.Database
{
    public enum DbFileType
    {
        [RestIntValue(0)]
        Photo,
        [RestIntValue(1)]
        Video
    }
}
