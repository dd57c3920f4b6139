/*
 * Reads attributes on enum fields by reflection to map enum values to REST strings, REST ints, int
 * arrays and localized display names, and maps REST values back to enum members. Each getter finds
 * the field named by the value's ToString and throws NotSupportedException if that field lacks the
 * attribute. The reverse conversions scan the members of T in the order Enum.GetValues returns
 * them. They return the first member that matches, or the fallback if none does.
 */
using System;
using System.Linq;
using System.Reflection;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.Helper
{
    public static class ExtensionMethods
    {
        public static string GetRestStringValue(this Enum value)
        {
            Type type = value.GetType();
            var fieldInfo = type.GetField(value.ToString());

            var attribute = fieldInfo.GetCustomAttribute<RestStringValueAttribute>();

            if (attribute is null)
                throw new NotSupportedException();

            return attribute.RestStringValue;
        }

        public static int GetRestIntValue(this Enum value)
        {
            var type = value.GetType();
            var fieldInfo = type.GetField(value.ToString());

            var attribute = fieldInfo.GetCustomAttribute<RestIntValueAttribute>();

            if (attribute is null)
                throw new NotSupportedException();

            return attribute.RestIntValue;
        }

        public static string GetEnumDisplayName(this Enum value)
        {
            Type type = value.GetType();
            var fieldInfo = type.GetField(value.ToString());

            var attribute = fieldInfo.GetCustomAttribute<EnumDisplayNameAttribute>();

            if (attribute is null)
                throw new NotSupportedException();

            // ResourceManager.GetString returns null when the key is not in the resources, so a
            // misspelled key gives null rather than an exception.
            return AppResources.ResourceManager.GetString(attribute.ResourceKey);
        }

        public static T RestStringToEnum<T>(this string value, T fallback)
        {
            Type type = typeof(T);

            var values = Enum.GetValues(type).Cast<T>().ToList();

            // Any member checked before a match must carry RestStringValueAttribute, or
            // GetRestStringValue throws. With no match, every member is checked before the
            // fallback is returned.
            var index = values.FindIndex(v => (v as Enum).GetRestStringValue() == value);

            if (index >= 0)
                return values[index];

            return fallback;
        }

        public static T RestIntToEnum<T>(this int value, T fallback)
        {
            Type type = typeof(T);

            var values = Enum.GetValues(type).Cast<T>().ToList();

            // If two members share the same REST int, the one Enum.GetValues lists first wins. For
            // example, RestIntToEnum(7, X) returns X when no member maps to 7.
            var index = values.FindIndex(v => (v as Enum).GetRestIntValue() == value);

            if (index >= 0)
                return values[index];

            return fallback;
        }

        public static int[] GetIntArrayValue(this Enum value)
        {
            Type type = value.GetType();
            var fieldInfo = type.GetField(value.ToString());

            var attribute = fieldInfo.GetCustomAttribute<IntArrayValueAttribute>();

            if (attribute is null)
                throw new NotSupportedException();

            return attribute.IntArrayValue;
        }
    }
}
