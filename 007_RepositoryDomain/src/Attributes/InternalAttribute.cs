using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for properties used internally in the service(s).  An example would be the store
    /// 'top' property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class InternalAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; it marks a property as internal to the service.
        /// </summary>
        public InternalAttribute()
        {
        }
    }
}
