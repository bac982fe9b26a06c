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
    /// A list of resource type and resources grouped by their resource type. See GenericRuleEvaluationResult.
    /// </summary>    
    [Resource(Name = "GenericRuleEvaluationResourceTypeResults", FullName = "GenericRuleEvaluationResourceTypeResults", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class GenericRuleEvaluationResourceTypeResults : AbstractSchemaPathObject
    {
        /// <summary>
        /// The type of resources.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "resourceType")]
        public string ResourceType { get; set; }

        /// <summary>
        /// Resources of the identified resource type. They are defined in the order they were received in the request.
		///
		/// This list might contain less resources according to the value of excludeUnprivileged in the request.
        /// </summary>
        [InCondensed]
        [DataMember(Name = "resources")]
        public virtual System.Collections.Generic.List<GenericRuleEvaluationResult> Resources { get; set; }

        public GenericRuleEvaluationResourceTypeResults()
        {
            // ResourceType starts as an empty string and Resources as an empty list, so a result
            // with no resources still serializes with both fields present.
            ResourceType = "";
            Resources = new System.Collections.Generic.List<GenericRuleEvaluationResult>();
        }

        /// <summary>
        /// A new instance of GenericRuleEvaluationResourceTypeResults class based on an instance of a <c>Repository.Domain.Model.GenericRuleEvaluationResourceTypeResults</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.GenericRuleEvaluationResourceTypeResults</c> class.</param>
        public GenericRuleEvaluationResourceTypeResults(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of GenericRuleEvaluationResourceTypeResults class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public GenericRuleEvaluationResourceTypeResults(bool populateExtensively)
            : this()
        {
            Init(false);
			if (populateExtensively)
			{
                // A single default GenericRuleEvaluationResult is added, giving one sample
                // resource entry under this resource type.
                Resources.Add(new GenericRuleEvaluationResult());
			}
        }

        public void Init(bool initOptional)
        {
        }

    }
}
