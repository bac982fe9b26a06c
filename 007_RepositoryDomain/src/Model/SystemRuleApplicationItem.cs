using System;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

#pragma warning disable CS1591
namespace Repository.Domain.Model
{
	/// <summary>
	/// The SystemRuleApplicationItem
	/// </summary>
	[DataContract]
	[Resource(Name="SystemRuleApplicationItem", FullName="SystemRuleApplicationItem", Operations=Operations.All)]
	public class SystemRuleApplicationItem : AbstractSchemaPathObject
	{

		/// <summary>
		/// Gets or sets the userID
		/// </summary>
		/// <value>The userID</value>
		[DataMember(Name="userID")]
		public System.Guid UserID { get; set; }	
		/// <summary>
		/// Gets or sets the resourceID
		/// </summary>
		/// <value>The resourceID</value>
		[DataMember(Name="resourceID")]
		public System.Guid ResourceID { get; set; }	
		/// <summary>
		/// Gets or sets the ruleID
		/// </summary>
		/// <value>The ruleID</value>
		[DataMember(Name="ruleID")]
		public System.Guid RuleID { get; set; }	
		/// <summary>
		/// Gets or sets the allowed
		/// </summary>
		/// <value>The allowed</value>
		[DataMember(Name="allowed")]
		public System.Boolean Allowed { get; set; }	
		/// <summary>
		/// Gets or sets the errorAt
		/// </summary>
		/// <value>The errorAt</value>
		[DataMember(Name="errorAt")]
		public System.Int32 ErrorAt { get; set; }	
		/// <summary>
		/// Gets or sets the errorMessage
		/// </summary>
		/// <value>The errorMessage</value>
		[DataMember(Name="errorMessage")]
		public System.String ErrorMessage { get; set; }	
		/// <summary>
		/// Gets or sets the evaluationState
		/// </summary>
		/// <value>The evaluationState</value>
		[DataMember(Name="evaluationState")]
		public EvaluationStateEnum EvaluationState { get; set; }	


        /// <summary>
        /// Initialize new instance
        /// </summary>
        public SystemRuleApplicationItem() 
		{
			// Empty string rather than null, so a new item carries an empty message until one is
			// assigned. UserID, ResourceID and RuleID start as Guid.Empty, and Allowed starts
			// false.
			ErrorMessage = "";
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public SystemRuleApplicationItem(IRepositoryObject repositoryObject) : this(false) {
			// Chained through this(false), so the defaults are in place before Copy overwrites
			// them from the source object.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public SystemRuleApplicationItem(bool populateExtensively) : this()
		{
			// The populateExtensively flag has no effect for this type. Both values build the same
			// object.
			Init(false);
		}


		/// <summary>
		/// After call constructor
		/// Initialize list objects, and optionally passed objects
		/// </summary>
		public void Init(bool initOptional)
		{
			
		}


	}
}
#pragma warning restore CS1591
