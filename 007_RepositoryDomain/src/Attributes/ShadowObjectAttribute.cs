using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation to determine if object is shadowed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ShadowObjectAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; it is applied to shadow classes such as EngineStream.
        /// </summary>
        public ShadowObjectAttribute()
        {
        }
    }
}
