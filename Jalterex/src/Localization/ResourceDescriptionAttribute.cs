/*
 * A description attribute whose text is a resource key. On the first read, the key is looked up in
 * the resources named after the given type's assembly plus ResourceBaseName. The text found, or
 * the key itself when there is no entry, then replaces the stored description.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace Jalterex.Localization
{
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
    public class ResourceDescriptionAttribute : DescriptionAttribute
    {
        //constructor  // use as [ResourceDescriptionAttribute("description", typeof(Resource))]
        public ResourceDescriptionAttribute(string description, Type type)
            : base(description)
        {
            this.type = type;
        }

        //string to search resource file for
        public override string Description
        {
            get
            {
                if (!localized)
                {
                    // The flag is set before the lookup, so a read after a failed lookup returns
                    // the unlocalized key.
                    localized = true;
                    Assembly typeAssembly = Assembly.GetAssembly(type);
                    ResourceManager resourceManager = new ResourceManager(typeAssembly.GetName().Name + "." + resourceBaseName, typeAssembly);
                    // The key is replaced by the resource text; a missing entry keeps the key.
                    DescriptionValue = resourceManager.GetString(base.DescriptionValue) ?? base.DescriptionValue;
                }
                return base.Description;
            }
        }
        private string resourceBaseName = "Properties.Resources";
        public string ResourceBaseName
        {
            get { return resourceBaseName; }
            // Null or empty input is ignored. A change made after the first read of Description
            // has no effect.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    resourceBaseName = value;
                }
            }
        }
        private bool localized;
        //resource file type reference
        private Type type;
    }
}
