/*
 * Lighting time choices, sent over REST as 1, 3 or 5.
 */
using WildlifeCamera.Helper;

namespace WildlifeCamera.Models.Database
{
    public enum DbLightingTime
    {
        [RestIntValue(1)]
        _1Min,
        [RestIntValue(3)]
        _3Min,
        [RestIntValue(5)]
        _5Min
    }
}
