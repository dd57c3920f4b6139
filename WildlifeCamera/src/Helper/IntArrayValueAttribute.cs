/*
 * Tags an enum field with a fixed int array that GetIntArrayValue reads back. Throws
 * NotSupportedException on fields without it.
 */
using System;

namespace WildlifeCamera.Helper
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class IntArrayValueAttribute : Attribute
    {
        public int[] IntArrayValue { get; private set; }

        public IntArrayValueAttribute(int[] value) => IntArrayValue = value;
    }
}
