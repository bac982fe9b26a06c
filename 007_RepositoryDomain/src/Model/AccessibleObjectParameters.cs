/*
 * Carries a resource type name, a SecurityActions value and a user ID as one serializable
 * resource. It is built through the same constructor chain as the other model resources: defaults,
 * then Init(false), then the Copy hook.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;

    using Garvovex.Sense.ExtendedFramework.Reflection;
    using Garvovex.Sense.ExtendedFramework.Attributes;

    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;
    using Garvovex.Sense.Common.Serialization;


    [DataContract]
    [Resource(Name = "AccessibleObjectParameters", FullName = "AccessibleObjectParameters", Operations = Operations.All)]
    public class AccessibleObjectParameters: AbstractSchemaPathObject
    {
        [DataMember(Name = "resourceType")]
        public string ResourceType { get; set; }

        [DataMember(Name = "action")]
        public SecurityActions Action { get; set; }

        [DataMember(Name = "userID")]
        public Guid UserID { get; set; }


        /// <summary>
        /// Only ResourceType gets a default, the empty string. Action and UserID keep their type
        /// defaults, so UserID is Guid.Empty.
        /// </summary>
        public AccessibleObjectParameters()
        {



            ResourceType = "";
        }
        public AccessibleObjectParameters(IRepositoryObject repositoryObject) :
            this(false)
        {
            this.Copy(repositoryObject, this);
        }

        public AccessibleObjectParameters(bool populateExtensively) :
            this()
        {
            this.Init(false);
        }

        public void Init(bool initOptional)
        {
        }
    }
}
