using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for Interfaces that should be part of the base type of the meta model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class BaseInterfaceAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; it matters only by being present on an interface.
        /// </summary>
        public BaseInterfaceAttribute()
        {
        }
    }
}
