using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Attribute to determine which mapping object should be used when ModelObject 
    /// does not map directly to anything in the DB.  This is currently used for various
    /// types of Model Objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RootObjectTypeAttribute : Attribute
    {
        /// <summary>
        /// Root mapping interface used when the model type has no direct database mapping.
        /// </summary>
        public RootObjectTypeAttribute(Type rootObjectInterfaceType)
        {
            // The type is stored as given and is not checked.
            RootObjectInterfaceType = rootObjectInterfaceType;
        }

        public Type RootObjectInterfaceType { get; private set; }
    }
}
