using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Attribute to determine which mapping object should be used when ModelObject 
    /// does not map directly to anything in the DB.  This is currently used for various
    /// types of Model Objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BaseObjectTypeAttribute : Attribute
    {
        /// <summary>
        /// Mapping interface used when the model type has no direct database mapping.
        /// </summary>
        public Type BaseObjectInterfaceType { get; private set; }

        /// <summary>
        /// The type is stored as given and is not checked.
        /// </summary>
        public BaseObjectTypeAttribute(Type baseObjectInterfaceType)
        {
            BaseObjectInterfaceType = baseObjectInterfaceType;
        }
    }
}
