using System.Resources;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
    /// <summary>
    /// A resource and its owner. At the moment it only applies to oauth tokens but it will in the future apply to other resources.
    /// </summary>
    ///<sumarrry>
    /// An instance of the class.
    ///</sumarrry>
    [Resource(Name = "OwnedResource", FullName = "OwnedResource", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class OwnedResource : AbstractSchemaPathObject
    {
        /// <summary>
        /// A User object.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "owner")]
        public virtual User Owner { get; set; }

        /// <summary>
        /// The type of resource that is owned.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "resourceType")]
        public string ResourceType { get; set; }

        /// <summary>
        /// The actual resource like OAuthAccesstoken at the moment.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "resource")]
        public virtual IGeneratedRepositoryObject Resource { get; set; }

        /// <summary>
        /// Same as ResourceType, kept only for compatibility.
        /// </summary>
        [DataMember(Name = "objectType")]
        public string ObjectType { get; set; }

        public OwnedResource()
        {
            // ResourceType and ObjectType both start empty. Owner and Resource stay null unless
            // they are set.
            ResourceType = "";
            ObjectType = "";
        }

        /// <summary>
        /// A new instance of OwnedResource class based on an instance of a <c>Repository.Domain.Model.OwnedResource</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.OwnedResource</c> class.</param>
        public OwnedResource(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of OwnedResource class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public OwnedResource(bool populateExtensively)
            : this()
        {
              Init(false);
			if (populateExtensively)
			{
			    // Only Owner gets a sample object. Resource is typed as an interface, so no
			    // default instance is created for it.
			    Owner = new User();
			}
        }

        public void Init(bool initOptional)
        {
        }

    }
}
