/*
 * Class attribute that declares a resource type; its settable properties are given as named
 * arguments, and the constructor supplies defaults for any that are left out.
 */
using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for classes to explicitly declare a resource type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ResourceAttribute : Attribute
    {
        public ResourceAttribute()
        {
            this.Name = null;
            this.FullName = null;
            // Defaults to every operation: All is 65535, which covers each defined Operations
            // flag.
            this.Operations = Operations.All;
            this.IsBidirectionalLink = false;
        }

        public string Name
        {
            get;
            set;
        }

        public string FullName
        {
            get;
            set;
        }

        public Operations Operations
        {
            get;
            set;
        }

        public bool IsBidirectionalLink
        {
            get;
            set;
        }

        /// <summary>
        /// The constructor does not set this, so it stays at the enum's zero value unless given.
        /// </summary>
        public RepositoryConstants.ServerPermissions HostInServerTypes
        {
            get;
            set;
        }
    }
}
