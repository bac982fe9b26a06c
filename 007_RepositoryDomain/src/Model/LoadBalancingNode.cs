using System;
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
    /// An object that is used in <c>Garvovex.Engine.Communication.Json.InternalResponse</c> only.
    /// </summary>
    [Resource(Name = "LoadBalancingNode", FullName = "LoadBalancingNode", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class LoadBalancingNode : AbstractSchemaPathObject
    {
        /// <summary>
        /// The unique identifier of the Garvovex Engine Service.
        /// </summary>
        [DataMember(Name = "nodeId")]
        public Guid NodeId { get; set; }

        /// <summary>
        /// The name of the host machine of the if specified for use as a load balancing node.
        /// </summary>
        [DataMember(Name = "hostName")]
        public string HostName { get; set; }

        /// <summary>
        /// The port number of the host machine if specified for use as a load balancing node.
        /// </summary>
        [DataMember(Name = "enginePort")]
        public int EnginePort { get; set; }

        public LoadBalancingNode()
        {
            // Only HostName needs a default. NodeId and EnginePort are value types and start at
            // Guid.Empty and 0.
            HostName = "";
        }

        /// <summary>
        /// A new instance of LoadBalancingNode class based on an instance of a <c>Repository.Domain.Model.LoadBalancingNode</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.LoadBalancingNode</c> class.</param>
        public LoadBalancingNode(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of LoadBalancingNode class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public LoadBalancingNode(bool populateExtensively)
            : this()
        {
            // This class has no nested objects, so populateExtensively has no effect.
            Init(false);
        }

        public void Init(bool initOptional)
        {
        }

    }
}
