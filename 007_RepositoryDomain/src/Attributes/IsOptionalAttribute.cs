using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for ForeignKey Properties of entity
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IsOptionalAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; it marks a foreign-key property as optional.
        /// </summary>
        public IsOptionalAttribute()
        {
        }
    }
}
