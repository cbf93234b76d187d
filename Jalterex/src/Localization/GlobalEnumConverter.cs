/*
 * Converts enum values to text taken from resources, and back again. ConvertTo builds a key from
 * the type and value names and looks it up in a ResourceManager chosen by the value's assembly. If
 * the key is missing it falls back to the plain name, and it caches the result per value.
 * ConvertFrom inverts this through a per-culture table, built once by converting every standard
 * value to a string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using System.Resources;


namespace Jalterex.Localization
{
    public class GlobalEnumConverter : EnumConverter
    {
        private Dictionary<CultureInfo, Dictionary<string, object>> _lookupTables =
                new Dictionary<CultureInfo, Dictionary<string, object>>();
        private Dictionary<object, string> resultCache;
        private string resourceBaseName = "Properties.Resources";
        
        public GlobalEnumConverter(Type type)
            : base(type)
        {
            resultCache = new Dictionary<object, string>();
        }

        private Dictionary<string, object> GetLookupTable(CultureInfo culture)
        {
            Dictionary<string, object> result = null;

            if (culture == null)
            {
                culture = CultureInfo.CurrentCulture;
            }

            // Each culture's table is built only once. A null culture is first replaced by the
            // current culture, so it shares that culture's table.
            if (!_lookupTables.TryGetValue(culture, out result))
            {
                result = new Dictionary<string, object>();
                string key;
                foreach (object value in GetStandardValues())
                {
                    key = ConvertToString(null, culture, value);
                    if (key != null)
                    {
                        // Add throws if two values convert to the same text.
                        result.Add(key, value);
                    }
                }
                _lookupTables.Add(culture, result);
            }
            return result;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                Dictionary<string, object> lookupTable = GetLookupTable(culture);
                object result = null;
                // The lookup is exact and case-sensitive. A miss falls back to EnumConverter,
                // which parses the text as member names.
                if (!lookupTable.TryGetValue(value as string, out result))
                {
                    return base.ConvertFrom(context, culture, value);
                }
                return result;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null value or a target other than string goes straight to the base converter.
            if (value != null && destinationType == typeof(string))
            {
                if (resultCache.ContainsKey(value))
                {
                    return resultCache[value];
                }
                else
                {
                    Type type = value.GetType();
                    // For an enum type Color and value Red the key is "Color_Red". A combined
                    // flags value puts its comma-separated ToString text after the underscore.
                    string resourcekey = string.Format("{0}_{1}", type.Name, value.ToString());

                    ResourceManager resourceManager = null;
                    Assembly typeAssembly = Assembly.GetAssembly(type);
                    string assemblyName = typeAssembly.GetName().Name;

                    // Types from System.Windows.Forms take their texts from
                    // Jalterex.Properties.Resources in an assembly loaded by a fixed name. That
                    // assembly's own types use the same base name from their own assembly. Any
                    // other assembly uses its own name plus the base name.
                    switch (assemblyName)
                    {
                        case "System.Windows.Forms":
                            {
                                typeAssembly = Assembly.Load("TCoreLib");
                                resourceManager = new ResourceManager("Jalterex." + resourceBaseName, typeAssembly);
                                break;
                            }
                        case "TCoreLib":
                            {
                                resourceManager = new ResourceManager("Jalterex." + resourceBaseName, typeAssembly);
                                break;
                            }
                        default:
                            {
                                resourceManager = new ResourceManager(assemblyName + "." + resourceBaseName, typeAssembly);
                                break;
                            }
                    }

                    // GetString uses the current UI culture, not the culture argument.
                    string result = resourceManager.GetString(resourcekey);

                    if (result == null)
                    {
                        result = value.ToString();
                    }

                    // The cache is keyed by value alone, so later calls return this text whatever
                    // culture is passed.
                    resultCache.Add(value, result);
                    return result;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
