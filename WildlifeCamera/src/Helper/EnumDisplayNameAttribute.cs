/*
 * Tags an enum field with a resource key. GetEnumDisplayName looks that key up in AppResources to
 * get the field's localized text.
 */
using System;

namespace WildlifeCamera.Helper
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class EnumDisplayNameAttribute : Attribute
    {
        public string ResourceKey { get; private set; }

        public EnumDisplayNameAttribute(string key) => ResourceKey = key;
    }
}
