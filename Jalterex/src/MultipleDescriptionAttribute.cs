namespace Jalterex
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Description attribute that can be applied multiple times.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class MultipleDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Creates an empty description attribute as private backend value.
        /// </summary>
        public MultipleDescriptionAttribute() : base() { }

        /// <summary>
        /// Creates new description attribute with separate description string.
        /// </summary>
        /// <param name="description">Description string stored in attribute.</param>
        public MultipleDescriptionAttribute(string description) : base(description) { }
    }
}
