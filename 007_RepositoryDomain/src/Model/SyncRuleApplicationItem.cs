using System;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

#pragma warning disable CS1591
namespace Repository.Domain.Model
{
	/// <summary>
	/// The SyncRuleApplicationItem
	/// </summary>
	[DataContract]
	[Resource(Name="SyncRuleApplicationItem", FullName="SyncRuleApplicationItem", Operations=Operations.All)]
	public class SyncRuleApplicationItem : AbstractSchemaPathObject
	{

		/// <summary>
		/// Gets or sets the nodeID
		/// </summary>
		/// <value>The nodeID</value>
		[DataMember(Name="nodeID")]
		public System.Guid NodeID { get; set; }	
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
        public SyncRuleApplicationItem() 
		{
			// Empty string rather than null, so a new item carries an empty message until one is
			// assigned. The Guid, bool, int and enum members keep their language defaults.
			ErrorMessage = "";
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public SyncRuleApplicationItem(IRepositoryObject repositoryObject) : this(false) {
			// Runs after this(false) has already applied the parameterless defaults and
			// Init(false), so whatever Copy writes replaces those defaults.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public SyncRuleApplicationItem(bool populateExtensively) : this()
		{
			// The populateExtensively flag is not read here. true and false build the same object,
			// since this type has no child objects to add.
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
