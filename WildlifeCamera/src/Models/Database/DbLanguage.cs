/*
 * Languages the camera can be set to, each with a string code sent over REST and an
 * EnumDisplayName key. The thirteen members take their integer values from declaration order, EN
 * as 0 through JP as 12, so inserting a member shifts every value after it.
 */
using WildlifeCamera.Helper;

namespace WildlifeCamera.Models.Database
{
    public enum DbLanguage
    {
        [RestStringValue("en")]
        [EnumDisplayName("SettingsSystem_Language_EN")]
        EN,
        [RestStringValue("de")]
        [EnumDisplayName("SettingsSystem_Language_DE")]
        DE,

        [RestStringValue("es")]
        [EnumDisplayName("SettingsSystem_Language_ES")]
        ES,
        [RestStringValue("nl")]
        [EnumDisplayName("SettingsSystem_Language_NL")]
        NL,
        [RestStringValue("fr")]
        [EnumDisplayName("SettingsSystem_Language_FR")]
        FR,
        [RestStringValue("pl")]
        [EnumDisplayName("SettingsSystem_Language_PL")]
        PL,
        [RestStringValue("da")]
        [EnumDisplayName("SettingsSystem_Language_DA")]
        DA,
        [RestStringValue("it")]
        [EnumDisplayName("SettingsSystem_Language_IT")]
        IT,
        [RestStringValue("hu")]
        [EnumDisplayName("SettingsSystem_Language_HU")]
        HU,
        [RestStringValue("sl")]
        [EnumDisplayName("SettingsSystem_Language_SL")]
        SL,
        /// <summary>
        /// Unlike the two-letter codes above it, CnT and CnS send the hyphenated codes zh-t and
        /// zh-s.
        /// </summary>
        [RestStringValue("zh-t")]
        [EnumDisplayName("SettingsSystem_Language_CnT")]
        CnT,
        [RestStringValue("zh-s")]
        [EnumDisplayName("SettingsSystem_Language_CnS")]
        CnS,
        [RestStringValue("jp")]
        [EnumDisplayName("SettingsSystem_Language_JP")]
        JP
    }
}
