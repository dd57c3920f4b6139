/*
 * IR light modes with REST integers Auto 0, High 1 and Low 2, each with an EnumDisplayName key for
 * its label.
 */
using WildlifeCamera.Helper;

namespace WildlifeCamera.Models.Database
{
    public enum DbIrLight
    {
        [RestIntValue(0)]
        [EnumDisplayName("SettingsSystem_IrLight_Auto")]
        Auto,
        [RestIntValue(1)]
        [EnumDisplayName("SettingsSystem_IrLight_High")]
        High,
        [RestIntValue(2)]
        [EnumDisplayName("SettingsSystem_IrLight_Low")]
        Low
    }
}
