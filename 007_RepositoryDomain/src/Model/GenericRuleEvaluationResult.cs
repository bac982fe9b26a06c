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
    /// An object that is used in <c>Garvovex.Engine.Communication</c> only.
    /// </summary>
    [Resource(Name = "GenericRuleEvaluationResult", FullName = "GenericRuleEvaluationResult", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class GenericRuleEvaluationResult : AbstractSchemaPathObject
    {
        /// <summary>
        /// The identifier of the resource.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        /// <summary>
        /// An array with the evaluated result access. Errors during evaluation will result in it being empty.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "privileges")]
        public virtual GenericRuleActions[] Privileges { get; set; }

        /// <summary>
        /// Dictionary with the additional resource properties as final property value available for the subject. If the subject doesn't have acces to any security rules with the property included, no values will be returned.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "additionalProperties")]
        public virtual System.Collections.Generic.Dictionary<string, object> AdditionalProperties { get; set; }

        public GenericRuleEvaluationResult()
        {
            // Privileges starts empty, the same state the summary gives for a failed evaluation,
            // so an unset result grants no access.
            Privileges = new GenericRuleActions[0];
            // AdditionalProperties starts as an empty dictionary, so a subject with no property
            // values returns an empty map rather than null.
            AdditionalProperties = new System.Collections.Generic.Dictionary<string, object>();
        }

        /// <summary>
        /// A new instance of GenericRuleEvaluationResult class based on an instance of a <c>Repository.Domain.Model.GenericRuleEvaluationResult</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.GenericRuleEvaluationResult</c> class.</param>
        public GenericRuleEvaluationResult(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of GenericRuleEvaluationResult class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public GenericRuleEvaluationResult(bool populateExtensively)
            : this()
        {
            // There is no populateExtensively branch here because the only members are an
            // identifier, an array and a dictionary, not nested model objects.
            Init(false);
        }

        public void Init(bool initOptional)
        {
        }

    }
}
