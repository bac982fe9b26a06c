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
    /// An object that is used in <c>Garvovex.Engine.Communication.Json.InternalRequest.EngineJsonRequestGenericRuleEvaluation</c> only.
    /// </summary>
    [Resource(Name = "GenericRuleResourceIdentifiers", FullName = "GenericRuleResourceIdentifiers", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class GenericRuleResourceIdentifiers : AbstractSchemaPathObject
    {
        /// <summary>
        /// The resource type to evaluate.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "resourceType")]
        public string ResourceType { get; set; }

        /// <summary>
        /// An array of the resource IDs to evaluate, matching the specified resource type.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "ids")]
        public virtual Guid[] Ids { get; set; }

        public GenericRuleResourceIdentifiers()
        {
            // ResourceType starts empty and Ids as a zero-length array, so a default instance
            // identifies no resources.
            ResourceType = "";
            Ids = new Guid[0];
        }

        /// <summary>
        /// A new instance of GenericRuleResourceIdentifiers class based on an instance of a <c>Repository.Domain.Model.GenericRuleResourceIdentifiers</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.GenericRuleResourceIdentifiers</c> class.</param>
        public GenericRuleResourceIdentifiers(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of GenericRuleResourceIdentifiers class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public GenericRuleResourceIdentifiers(bool populateExtensively)
            : this()
        {
            // populateExtensively has no effect here because the class holds only a string and an
            // identifier array.
            Init(false);
        }

        public void Init(bool initOptional)
        {
        }

    }
}
