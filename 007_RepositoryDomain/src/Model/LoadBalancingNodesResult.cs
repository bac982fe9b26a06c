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
    [Resource(Name = "LoadBalancingNodesResult", FullName = "LoadBalancingNodesResult", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class LoadBalancingNodesResult : AbstractSchemaPathObject
    {
        /// <summary>
        /// The identifier of the app.
        /// </summary>
        [DataMember(Name = "appID")]
        public Guid AppID { get; set; }

        /// <summary>
        /// A list of host names, if specified in the request, of nodes that can be used to an app from a request.
        /// </summary>
        [DataMember(Name = "hosts")]
        public virtual string[] Hosts { get; set; }

        /// <summary>
        /// The result of the call to get the app usage.
        /// </summary>
        [DataMember(Name = "loadBalancingResultCode")]
        public LoadBalancingResultCode LoadBalancingResultCode { get; set; }

        public LoadBalancingNodesResult()
        {
            // Hosts starts as a zero-length array, so a default result lists no nodes.
            // LoadBalancingResultCode keeps its enum default value.
            Hosts = new string[0];
        }

        /// <summary>
        /// A new instance of LoadBalancingNodesResult class based on an instance of a <c>Repository.Domain.Model.LoadBalancingNodesResult</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.LoadBalancingNodesResult</c> class.</param>
        public LoadBalancingNodesResult(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of LoadBalancingNodesResult class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public LoadBalancingNodesResult(bool populateExtensively)
            : this()
        {
            // populateExtensively has no effect here because Hosts is a plain string array.
            Init(false);
        }

        public void Init(bool initOptional)
        {
        }

    }
}
