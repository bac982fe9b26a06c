using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for properties of types that implement IPersistableObject.  These properties
    /// identify reference (foreign key) relationships.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReferenceAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; the annotated property is a foreign-key reference.
        /// </summary>
        public ReferenceAttribute()
        {
        }
    }
}
