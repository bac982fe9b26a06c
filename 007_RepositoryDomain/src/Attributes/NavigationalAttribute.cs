using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for navigational properties
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NavigationalAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; it marks a navigation property.
        /// </summary>
        public NavigationalAttribute()
        {
        }
    }
}
