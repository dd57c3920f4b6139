/*
 * Declares an attribute named Preserve, with AllMembers and Conditional flags, that can be placed
 * on nearly every kind of member. The Xamarin linker recognizes an attribute with this name and
 * keeps the code it marks.
 */
using System;
using System.Diagnostics.CodeAnalysis;



namespace WildlifeCamera.Droid.RefitInternalGenerated
{
    #pragma warning disable
    [ExcludeFromCodeCoverage, AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)] 
    sealed class PreserveAttribute : Attribute 
    {
        public bool AllMembers; 
        public bool Conditional; 
    }
}
