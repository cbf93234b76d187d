/*
 * A marker attribute with no data, placed at most once on a class or interface.
 */
using System;

namespace Jalterex.ModuleConfiguration
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class ConfigurationParametersAttribute : Attribute
    {
        public ConfigurationParametersAttribute()
            : base()
        {
        }
    }
}
