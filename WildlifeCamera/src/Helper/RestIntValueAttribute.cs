/*
 * Tags an enum field with its REST integer. GetRestIntValue reads it, and RestIntToEnum matches
 * incoming ints against it.
 */
using System;

namespace WildlifeCamera.Helper
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class RestIntValueAttribute : Attribute
    {
        public int RestIntValue { get; private set; }

        public RestIntValueAttribute(int value) => RestIntValue = value;
    }
}
