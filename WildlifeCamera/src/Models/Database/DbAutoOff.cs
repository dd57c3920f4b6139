/*
 * Auto-off choices, each sending the integer 3, 5 or 10 over REST.
 */
using WildlifeCamera.Helper;

namespace WildlifeCamera.Models.Database
{
    public enum DbAutoOff
    {
        [RestIntValue(3)]
        _3Min,
        [RestIntValue(5)]
        _5Min,
        [RestIntValue(10)]
        _10Min
    }
}
