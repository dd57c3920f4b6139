/*
 * Tags an enum field with its REST string. GetRestStringValue reads it, and RestStringToEnum
 * matches incoming strings against it.
 */
using System;

namespace WildlifeCamera.Helper
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class RestStringValueAttribute : Attribute
    {
        public string RestStringValue { get; private set; }

        public RestStringValueAttribute(string value) => RestStringValue = value;
    }
}
