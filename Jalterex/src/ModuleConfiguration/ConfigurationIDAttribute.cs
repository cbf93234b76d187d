/*
 * A property-only attribute carrying an integer ID that is fixed at construction and read-only
 * afterwards.
 */
using System;

namespace Jalterex.ModuleConfiguration
{
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class ConfigurationIDAttribute : System.Attribute
    {
        private int _ID;

        public ConfigurationIDAttribute(int ID)
        {
            _ID = ID;
        }

        public int ID
        {
            get
            {
                return _ID;
            }
        }
    }
}
