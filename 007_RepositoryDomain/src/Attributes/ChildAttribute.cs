using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for properties of types that implement IPersistableObject.  These properties
    /// identify children of an object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ChildAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; the annotated property names a child of its owning object.
        /// </summary>
        public ChildAttribute()
        {
        }
    }
}
