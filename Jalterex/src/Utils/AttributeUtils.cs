/*
 * Gathers the attributes of one type TAttributeType, grouped by the type that carries them.
 * Without inherit, only the given type is read. With inherit, every class up the base chain and
 * every interface the type implements is read. GetCustomAttributes flattens that grouping into a
 * single array.
 */
using System;
using System.Collections.Generic;

namespace Jalterex.Utils
{
    public sealed class AttributeUtils
    {
        public static Object[] GetCustomAttributes<TAttributeType>(Type type, Boolean inherit)
        {
            List<Object> customAttributes = new List<Object>();

            foreach (KeyValuePair<Type, IEnumerable<Object>> pair in GetCustomAttributeTypes<TAttributeType>(type, inherit))
                customAttributes.AddRange(pair.Value);

            return customAttributes.ToArray();
        }

        public static IDictionary<Type, IEnumerable<Object>> GetCustomAttributeTypes<TAttributeType>(Type type, Boolean inherit)
        {
            Type tAttributeType = typeof(TAttributeType);
            Dictionary<Type, IEnumerable<Object>> customAttributes = new Dictionary<Type, IEnumerable<Object>>();

            if (!inherit)
            {
                // Here the type always gets an entry, even when its array is empty.
                customAttributes[type] = type.GetCustomAttributes(tAttributeType, false);
                return customAttributes;
            }

            Type inh = type;
            List<Object> attributes;

            do
            {
                attributes = new List<Object>();

                // Each level is queried with inherit true, so an inheritable attribute from a base
                // class can appear under both the derived and the base key. In that case the
                // flattened array lists it more than once.
                foreach (Object customAttribute in inh.GetCustomAttributes(tAttributeType, true))
                    attributes.Add(customAttribute);

                // Types with no matching attribute get no key in the inherit path.
                if (attributes.Count > 0)
                    customAttributes[inh] = attributes;

                inh = inh.BaseType;
            }
            while (inh != null);

            // GetInterfaces includes interfaces inherited from base classes and other interfaces,
            // so each is checked once.
            foreach (Type interfaceType in type.GetInterfaces())
            {
                attributes = new List<Object>();

                foreach (Object customAttribute in interfaceType.GetCustomAttributes(tAttributeType, true))
                    attributes.Add(customAttribute);

                if (attributes.Count > 0)
                    customAttributes[interfaceType] = attributes;
            }

            return customAttributes;
        }

        /// <summary>
        /// The private constructor keeps the class from being instantiated; only its static methods
        /// are meant to be used.
        /// </summary>
        private AttributeUtils() { }
    }
}
