using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for classes to explicitly specify the condensed object type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CondensedTypeAttribute : Attribute
    {
        /// <summary>
        /// Records the interface type that stands for the condensed form of the annotated class.
        /// </summary>
        public CondensedTypeAttribute(Type condensedInterfaceType)
        {
            // A null value is stored as given and is not checked.
            this.CondensedInterfaceType = condensedInterfaceType;
        }

        public Type CondensedInterfaceType
        {
            get;
            private set;
        }
    }
}
