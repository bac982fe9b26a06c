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
    /// Contains information on which objects that should be evaluated against which privileges and some properties that control the output. The result of the evaluation is the objects that fulfil both of the following criteria.
    /// <list type="bullet">
    /// <item><description>One or more privileges associated with the subjects applies to the resource.</description></item>
    /// <item><description>One or more of the privileges requested, privileges, are applied by those privileges.</description></item>
    /// </list>
    /// </summary>     
    [Resource(Name = "GenericRuleEvaluationRequest", FullName = "GenericRuleEvaluationRequest", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class GenericRuleEvaluationRequest : AbstractSchemaPathObject
    {
        /// <summary>
        /// The subjects to be evaluated. 
        /// </summary>
        [DataMember(Name = "subjects")]
        public virtual System.Collections.Generic.List<GenericRuleResourceObject> Subjects { get; set; }

        /// <summary>
        /// Subjects by type and ids. 
        /// </summary>
        [DataMember(Name = "hostedSubjects")]
        public virtual System.Collections.Generic.List<GenericRuleResourceIdentifiers> HostedSubjects { get; set; }

        /// <summary>
        /// Requested resource type and identifiers. 
        /// </summary>
        [DataMember(Name = "hostedResources")]
        public virtual System.Collections.Generic.List<GenericRuleResourceIdentifiers> HostedResources { get; set; }

        /// <summary>
        /// An array with the access rights, privileges, to be evaluated for each resource.
        /// </summary>
        [DataMember(Name = "privileges")]
        public virtual GenericRuleActions[] Privileges { get; set; }

        /// <summary>
        /// True to remove resources which the subjects are not privileged for, leaving only privileged resources in the response, false to return all given resources.
        /// </summary>
        [DataMember(Name = "excludeUnprivileged")]
        public bool ExcludeUnprivileged { get; set; }

        /// <summary>
        /// Properties to return for each resource. 
        /// </summary>
        [DataMember(Name = "additionalResourceProperties")]
        public virtual System.Collections.Generic.List<GenericRuleResourceProperties> AdditionalResourceProperties { get; set; }

        public GenericRuleEvaluationRequest()
        {
            // Every collection starts empty rather than null, so the request always serializes
            // with arrays, even for parts the caller does not use.
            Subjects = new System.Collections.Generic.List<GenericRuleResourceObject>();
            HostedSubjects = new System.Collections.Generic.List<GenericRuleResourceIdentifiers>();
            HostedResources = new System.Collections.Generic.List<GenericRuleResourceIdentifiers>();
            // Privileges starts as a zero-length array, so an unset request asks for no privileges
            // to be evaluated.
            Privileges = new GenericRuleActions[0];
            // With an empty AdditionalResourceProperties list, the request asks for no extra
            // per-resource properties in the result.
            AdditionalResourceProperties = new System.Collections.Generic.List<GenericRuleResourceProperties>();
        }

        /// <summary>
        /// A new instance of GenericRuleEvaluationRequest class based on an instance of a <c>Repository.Domain.Model.GenericRuleEvaluationRequest</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.GenericRuleEvaluationRequest</c> class.</param>
        public GenericRuleEvaluationRequest(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of GenericRuleEvaluationRequest class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public GenericRuleEvaluationRequest(bool populateExtensively)
            : this()
        {
            Init(false);
			// Each list gets one default element so the request shows its full shape. Privileges
			// stays empty because it is an array that is not extended here.
			if (populateExtensively)
			{
                Subjects.Add(new GenericRuleResourceObject());
                HostedSubjects.Add(new GenericRuleResourceIdentifiers());
                HostedResources.Add(new GenericRuleResourceIdentifiers());
                AdditionalResourceProperties.Add(new GenericRuleResourceProperties());
			}
        }

        public void Init(bool initOptional)
        {
        }

    }
}
