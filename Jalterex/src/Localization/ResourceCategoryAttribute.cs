/*
 * Provides a property-grid category attribute whose display name is looked up in a resource table
 * of the assembly that defines the given type. The Category text is used as the resource key, and
 * the resource table is named by combining that assembly's simple name with ResourceBaseName.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Resources;
using System.Reflection;

namespace Jalterex.Localization
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class ResourceCategoryAttribute : CategoryAttribute
    {
        private string resourceBaseName = "Properties.Resources";
        private Type type;
        
        public ResourceCategoryAttribute(string category, Type type) : base(category)
        {
            this.type = type;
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

        protected override string GetLocalizedString(string value)
        {
            Assembly assembly = Assembly.GetAssembly(type);
            // With an assembly named MyApp and the default base name, this loads resources from
            // "MyApp.Properties.Resources".
            ResourceManager rm = new ResourceManager(assembly.GetName().Name + "." + resourceBaseName, assembly);
            return rm.GetString(Category);
        }
    }
}
