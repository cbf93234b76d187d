/*
 * A DisplayName attribute whose text is looked up in a resource table of the assembly that defines
 * the given type. The constructor's string serves as the resource key, and the lookup runs once,
 * on the first read of DisplayName.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace Jalterex.Localization
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class ResourceDisplayNameAttribute : DisplayNameAttribute
    {
        private bool localized = false;
        private Type type;
        /// <summary>
        /// Joined after the assembly name, so an assembly named MyApp with this default gives the
        /// resource base name MyApp.Properties.Resources.
        /// </summary>
        private string resourceBaseName = "Properties.Resources";

        public ResourceDisplayNameAttribute(string displayName, Type type)
            : base(displayName)
        {
            this.type = type;
        }

        public override string DisplayName
        {
            get
            {
                if (!localized)
                {
                    // The flag is set before the lookup, so a lookup that throws is not retried
                    // and later reads return the key; ResourceBaseName changes after the first
                    // read have no effect.
                    localized = true;
                    Assembly assembly = Assembly.GetAssembly(type);
                    ResourceManager manager = new ResourceManager(assembly.GetName().Name + "." + resourceBaseName, assembly);
                    // The displayName given to the constructor is used as the resource key. A
                    // missing key keeps the key as the name.
                    DisplayNameValue = manager.GetString(DisplayNameValue) ?? DisplayNameValue;
                }

                return base.DisplayName;
            }
        }

        public string ResourceBaseName
        {
            get
            {
                return resourceBaseName;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    resourceBaseName = value;
                }
            }
        }
    }
}
