using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for properties that denote standard (common) properites such as name, description, etc.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class StandardPropertyAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; it marks properties treated as standard, such as name.
        /// </summary>
        public StandardPropertyAttribute()
        {
        }
    }
}
