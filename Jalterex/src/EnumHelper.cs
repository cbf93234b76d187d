using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Jalterex
{
    /// <summary>
    /// Provides extra methods to manipulate enums.
    /// </summary>
    public class EnumHelper
    {
        /// <summary>
        /// Gets the string value associated with the given enum value. 
        /// Returns the enum value as string if there is no associated DescriptionAttribute
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The string value from the associated Description-Attribute of the enum member</returns>
        public static string StringValueOf(Enum value)
        {
            // GetField returns null for a value that is not a named member, such as a combined or
            // undefined number, which is then returned as text.
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi == null)
                return value.ToString();
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// Cache keyed by the enum value; it is public, and the helper's own methods use it one
        /// thread at a time.
        /// </summary>
        public static Dictionary<Enum, List<string>> StringValuesOfEnumCache = new Dictionary<Enum, List<string>>();

        /// <summary>
        /// Gets the string value associated with the given enum value. 
        /// Returns the enum value as string if there is no associated DescriptionAttribute.
        /// Return all possible names.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The string value from the associated Description-Attribute of the enum member</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static List<string> StringValuesOf(Enum value)
        {
            // A cached list is returned as the same instance, so a caller that changes it changes
            // the cache.
            if (StringValuesOfEnumCache.ContainsKey(value))
                return StringValuesOfEnumCache[value];

            List<string> strs = new List<string>();
            // A value that is not a named member, such as a combined flags value, has no field and
            // so only its text.
            FieldInfo fi = value.GetType().GetField(value.ToString());
            DescriptionAttribute[] attributes = fi == null ? new DescriptionAttribute[0] : (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                strs.Add(attributes[0].Description);
            }

            MultipleDescriptionAttribute[] multipleAttributes = fi == null ? new MultipleDescriptionAttribute[0] : (MultipleDescriptionAttribute[])fi.GetCustomAttributes(typeof(MultipleDescriptionAttribute), false);
            if(multipleAttributes.Length > 0)
            {
                foreach (MultipleDescriptionAttribute attribute in multipleAttributes)
                {
                    strs.Add(attribute.Description);
                }
            }
            // The member name is always last, after the Description text and then every
            // MultipleDescription text.
            strs.Add(value.ToString());
            StringValuesOfEnumCache.Add(value, strs);
            return strs;
        }


        /// <summary>
        /// Returns the enum object from a string value. The method searches trough all the Description-attributes
        /// first and then throuh the names of the enum members.
        /// </summary>
        /// <param name="value">string value to search for</param>
        /// <param name="enumType">enum type that should be searched</param>
        /// <returns>the enum object</returns>
        /// <exception cref="System.ArgumentException"> if there isn't an enum member with the requested value or name.</exception>
        public static object EnumValueOf(string value, Type enumType)
        {
            // Members are checked in declaration order and the first case-insensitive match wins,
            // so text shared by two members resolves to the earlier one.
            string[] enumNames = Enum.GetNames(enumType);
            foreach (string name in enumNames)
            {
                List<string> values = StringValuesOf((Enum)Enum.Parse(enumType, name));
                foreach (string val in values)
                {
                    if (val.Equals(value, StringComparison.OrdinalIgnoreCase))
                    {
                        return Enum.Parse(enumType, name);
                    }
                }
            }

            throw new ArgumentException("The string is not a description or value of the specified enum.");
        }

        /// <summary>
        /// Per enum type, maps input text to the member name, or to null when the text matched
        /// nothing.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, string>> EnumTypeValueNameCache = new Dictionary<Type, Dictionary<string, string>>();
        /// <summary>
        /// Tries to get an enumobject with a string value or a description. Returns false (doesn't throw an exception) if the enum couldn't be found.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="enumType"></param>
        /// <param name="enumObject"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool TryParseEnumValueOf(string value, Type enumType, out object enumObject)
        {
            enumObject = null;
            if (value == null)
                return false;
            if (EnumTypeValueNameCache.ContainsKey(enumType))
            {
                // A null value is a cached miss, so an input that did not match once returns false
                // without searching again.
                if(EnumTypeValueNameCache[enumType].ContainsKey(value))
                {
                    if(EnumTypeValueNameCache[enumType][value] == null) //Enum not found - cached as null.
                        return false;
                    enumObject = Enum.Parse(enumType, EnumTypeValueNameCache[enumType][value]);
                    return true;
                }
            }
            else
            {
                // A failed text is stored too, so this cache grows with every distinct input until
                // ClearCache is called.
                EnumTypeValueNameCache.Add(enumType, new Dictionary<string, string>());
            }

            string[] enumNames = Enum.GetNames(enumType);
            foreach (string name in enumNames)
            {
                List<string> values = StringValuesOf((Enum)Enum.Parse(enumType, name));
                foreach (string val in values)
                {
                    if (val.Equals(value, StringComparison.OrdinalIgnoreCase))
                    {
                        enumObject = Enum.Parse(enumType, name);
                        EnumTypeValueNameCache[enumType].Add(value, name);
                        return true;
                    }
                }
            }

            EnumTypeValueNameCache[enumType].Add(value, null);
            return false;
        }

        /// <summary>
        /// Clears the internal cache of all tried value parsing.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ClearCache()
        {
            StringValuesOfEnumCache.Clear();
            EnumTypeValueNameCache.Clear();
        }
    }
}
