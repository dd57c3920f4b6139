#pragma warning disable // Disable all warnings

namespace WildlifeCamera.RefitInternalGenerated
{
    using global::System;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Net.Http;
    using global::System.Threading.Tasks;

    /// <summary>
    /// The Xamarin linker matches this attribute by its name, so marked members are kept even
    /// though they are only reached by reflection.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [global::System.AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class PreserveAttribute : System.Attribute
    {
        //
        // Summary:
        //     Determines if all members of this type should be preserved
        public bool AllMembers;
        //
        // Summary:
        //     Determines if the attributed type should be preserved
        public bool Conditional;

        public PreserveAttribute()
        {
        }
    }
}
