/*
 * Photo resolution choices, each sending its megapixel figure over REST as a string, from "0.3" to
 * "16", along with a display key. A string rather than an int lets the fractional value be sent.
 */
using WildlifeCamera.Helper;

namespace WildlifeCamera.Models.Database
{
    public enum DbPhotoSize
    {
        /// <summary>
        /// The member named _05MP sends "0.3" and uses the 03MP display key.
        /// </summary>
        [RestStringValue("0.3")]
        [EnumDisplayName("SettingsPhoto_Size_03MP")]
        _05MP,
        [RestStringValue("2")]
        [EnumDisplayName("SettingsPhoto_Size_2MP")]
        _2MP,
        [RestStringValue("4")]
        [EnumDisplayName("SettingsPhoto_Size_4MP")]
        _4MP,
        [RestStringValue("8")]
        [EnumDisplayName("SettingsPhoto_Size_8MP")]
        _8MP,
        [RestStringValue("12")]
        [EnumDisplayName("SettingsPhoto_Size_12MP")]
        _12MP,
        [RestStringValue("16")]
        [EnumDisplayName("SettingsPhoto_Size_16MP")]
        _16MP
    }
}
