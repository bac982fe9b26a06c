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
    /// An object that is used in <c>Garvovex.Engine.Communication.Json.InternalRequest</c> and <c>Garvovex.Engine.Communication.Json.InternalResponse</c> only.
    /// </summary>
    [Resource(Name = "GenericRuleResourceObject", FullName = "GenericRuleResourceObject", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class GenericRuleResourceObject : AbstractSchemaPathObject
    {
        /// <summary>
        /// The resource type to evaluate.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "resourceType")]
        public string ResourceType { get; set; }

        /// <summary>
        /// The identifier of the request. The identifier is usually automatically generated and must be the order in which it occur in the subject list.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "evaluationId")]
        public Guid EvaluationId { get; set; }

        /// <summary>
        /// Custom properties of the resource being evaluated. The value can be string, a number, or an array of either type.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "authorizationProperties")]
        public virtual System.Collections.Generic.Dictionary<string, object> AuthorizationProperties { get; set; }

        public GenericRuleResourceObject()
        {
            // ResourceType starts as an empty string and AuthorizationProperties as an empty
            // dictionary, so a default subject carries no custom properties.
            ResourceType = "";
            AuthorizationProperties = new System.Collections.Generic.Dictionary<string, object>();
        }

        /// <summary>
        /// A new instance of GenericRuleResourceObject class based on an instance of a <c>Repository.Domain.Model.GenericRuleResourceObject</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.GenericRuleResourceObject</c> class.</param>
        public GenericRuleResourceObject(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of GenericRuleResourceObject class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public GenericRuleResourceObject(bool populateExtensively)
            : this()
        {
            // populateExtensively is ignored because the dictionary values are untyped objects
            // with no default sample to build.
            Init(false);
        }

        public void Init(bool initOptional)
        {
        }

    }
}
