using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for properties that denote the name of the object
    /// This annotation must always be paired with the Standard Property Annotation
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ModelObjectNameAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; it should appear together with StandardPropertyAttribute.
        /// </summary>
        public ModelObjectNameAttribute()
        {
        }
    }
}
