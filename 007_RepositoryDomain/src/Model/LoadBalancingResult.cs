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
    [Resource(Name = "LoadBalancingResult", FullName = "LoadBalancingResult", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class LoadBalancingResult : AbstractSchemaPathObject
    {
        /// <summary>
        /// The identifier of the app of the app.
        /// </summary>
        [DataMember(Name = "appID")]
        public Guid AppID { get; set; }

        /// <summary>
        /// A list of Garvovex Sense node host names.
        /// </summary>
        [DataMember(Name = "validEngines")]
        public virtual string[] ValidEngines { get; set; }

        /// <summary>
        /// The result of the call to get the app usage.
        /// </summary>
        [DataMember(Name = "loadBalancingResultCode")]
        public LoadBalancingResultCode LoadBalancingResultCode { get; set; }

        public LoadBalancingResult()
        {
            // ValidEngines starts as a zero-length array, so a default result names no engines.
            ValidEngines = new string[0];
        }

        /// <summary>
        /// A new instance of LoadBalancingResult class based on an instance of a <c>Repository.Domain.Model.LoadBalancingResult</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.LoadBalancingResult</c> class.</param>
        public LoadBalancingResult(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of LoadBalancingResult class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public LoadBalancingResult(bool populateExtensively)
            : this()
        {
            // This class has no nested objects, so populateExtensively changes nothing here.
            Init(false);
        }

        public void Init(bool initOptional)
        {
        }

    }
}
