using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for classes that should be part of the base type of the meta model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultImplementerAttribute : Attribute
    {
        /// <summary>
        /// Records the interface that the annotated class serves as the default implementation of.
        /// </summary>
        public DefaultImplementerAttribute(Type interfaceType)
        {
            // Stored unchecked, so a null value is kept as given.
            this.InterfaceType = interfaceType;
        }

        public Type InterfaceType
        {
            get;
            private set;
        }
    }
}
