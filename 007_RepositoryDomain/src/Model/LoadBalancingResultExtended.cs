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
    [Resource(Name = "LoadBalancingResultExtended", FullName = "LoadBalancingResultExtended", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class LoadBalancingResultExtended : AbstractSchemaPathObject
    {
        /// <summary>
        /// The identifier of the app of the app.
        /// </summary>
        [DataMember(Name = "appID")]
        public Guid AppID { get; set; }

        /// <summary>
        /// A list of Garvovex Sense node host names.
        /// </summary>
        [DataMember(Name = "nodes")]
        public virtual System.Collections.Generic.List<LoadBalancingNode> Nodes { get; set; }

        /// <summary>
        /// The result of the call to get the app usage.
        /// </summary>
        [DataMember(Name = "loadBalancingResultCode")]
        public LoadBalancingResultCode LoadBalancingResultCode { get; set; }

        public LoadBalancingResultExtended()
        {
            // Nodes starts as an empty list, so a default result serializes with no nodes rather
            // than null.
            Nodes = new System.Collections.Generic.List<LoadBalancingNode>();
        }

        /// <summary>
        /// A new instance of LoadBalancingResultExtended class based on an instance of a <c>Repository.Domain.Model.LoadBalancingResultExtended</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.LoadBalancingResultExtended</c> class.</param>
        public LoadBalancingResultExtended(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of LoadBalancingResultExtended class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public LoadBalancingResultExtended(bool populateExtensively)
            : this()
        {
            Init(false);
			if (populateExtensively)
			{
                // A single default LoadBalancingNode is added to show the node shape, with an
                // empty host name and port 0.
                Nodes.Add(new LoadBalancingNode());
			}
        }

        public void Init(bool initOptional)
        {
        }

    }
}
