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
    /// An object that is used in <c>Garvovex.Engine.Communication.Json.InternalResponse.EngineJsonResponseGenericRuleEvaluation</c> only.
    /// </summary>
    [Resource(Name = "GenericRuleEvaluationResponseItem", FullName = "GenericRuleEvaluationResponseItem", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class GenericRuleEvaluationResponseItem : AbstractSchemaPathObject
    {
        /// <summary>
        /// The evaluation id associated with this response.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "evaluationId")]
        public Guid EvaluationId { get; set; }

        /// <summary>
        /// List of results for each requested resource type related to the list of subject evaluation results. See GenericRuleEvaluationResourceTypeResults
        /// </summary>
        [InCondensed]
        [DataMember(Name = "result")]
        public virtual System.Collections.Generic.List<GenericRuleEvaluationResourceTypeResults> Result { get; set; }

        public GenericRuleEvaluationResponseItem()
        {
            // Result starts empty, so a response item with no resource types serializes as an
            // empty list rather than null.
            Result = new System.Collections.Generic.List<GenericRuleEvaluationResourceTypeResults>();
        }

        /// <summary>
        /// A new instance of GenericRuleEvaluationResponseItem class based on an instance of a <c>Repository.Domain.Model.GenericRuleEvaluationResponseItem</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.GenericRuleEvaluationResponseItem</c> class.</param>
        public GenericRuleEvaluationResponseItem(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of GenericRuleEvaluationResponseItem class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public GenericRuleEvaluationResponseItem(bool populateExtensively)
            : this()
        {
            Init(false);
			if (populateExtensively)
			{
                // One default resource-type group is added to show the nested shape. That group's
                // own Resources list stays empty because it is built with the default constructor.
                Result.Add(new GenericRuleEvaluationResourceTypeResults());
			}
        }

        public void Init(bool initOptional)
        {
        }

    }
}
