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
    /// An object that is used in <c>Garvovex.Engine.Communication.Json.InternalRequest</c> only.
    /// </summary>
    [Resource(Name = "LoadBalancingRequest", FullName = "LoadBalancingRequest", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class LoadBalancingRequest : AbstractSchemaPathObject
    {
        /// <summary>
        /// The identifier of the Garvovex Sense
        /// </summary>
        [DataMember(Name = "proxyID")]
        public Guid ProxyID { get; set; }

        /// <summary>
        /// The prefix of the virtual proxy where the request is sent. This is checked if the proxy ID doesn't exist or does not equal the identifier of the virtual proxy.
        /// </summary>
        [DataMember(Name = "proxyPrefix")]
        public string ProxyPrefix { get; set; }

        /// <summary>
        /// The identifier of the app to be used to determine load balancing.
        /// </summary>
        [DataMember(Name = "appID")]
        public Guid AppID { get; set; }

        /// <summary>
        /// The purpose of the apps accessed, which determines if nodes that allow load balancing are included in the response. Sheet editor as current user, dev hub and data manager all load an app to do analysis of dimensions, measures, etc so they are considered development on load balancing level.
        /// </summary>
        [DataMember(Name = "loadBalancingPurpose")]
        public LoadBalancingPurposeEnum LoadBalancingPurpose { get; set; }

        public LoadBalancingRequest()
        {
            // ProxyPrefix starts empty, and ProxyID and AppID stay Guid.Empty until they are set.
            ProxyPrefix = "";
            // The purpose defaults to Production, so a request that never sets it is treated as
            // production use rather than development.
            LoadBalancingPurpose = LoadBalancingPurposeEnum.Production;
        }

        /// <summary>
        /// A new instance of LoadBalancingRequest class based on an instance of a <c>Repository.Domain.Model.LoadBalancingRequest</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.LoadBalancingRequest</c> class.</param>
        public LoadBalancingRequest(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of LoadBalancingRequest class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public LoadBalancingRequest(bool populateExtensively)
            : this()
        {
            Init(false);
        }

        public void Init(bool initOptional)
        {
        }

    }
}
