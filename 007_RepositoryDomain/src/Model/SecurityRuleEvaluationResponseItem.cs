namespace Repository.Domain.Model
{
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel.DataAnnotations;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Runtime.Serialization;
	using System.Security.Principal;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;
	using Newtonsoft.Json.Linq;
	using Newtonsoft.Json.Schema;
	using Newtonsoft.Json.Serialization;


	/// <summary>
	/// A section of a response to an access rule evaluation.
	/// </summary>
	[DataContract]
	[Resource(Name="SecurityRuleEvaluationResponseItem", FullName="SecurityRuleEvaluationResponseItem", Operations=Operations.All)]
	public class SecurityRuleEvaluationResponseItem : AbstractSchemaPathObject
	{
		/// <summary>
		/// Resource type.
		/// </summary>
		[DataMember(Name="resourceType", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public string ResourceType { get; set; }

		/// <summary>
		/// ID of related evaluation resource.
		/// </summary>
		[DataMember(Name="evaluationId", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public Guid EvaluationId { get; set; }

		/// <summary>
		/// A list of members allowed perform CRUD operations.
		/// </summary>
		[DataMember(Name="privileges", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public virtual SecurityActions[] Privileges { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public SecurityRuleEvaluationResponseItem()
		{
			// ResourceType defaults to empty text.
			this.ResourceType = "";
			// Empty privileges array means none granted by default; EvaluationId stays the zero
			// Guid.
			this.Privileges = new SecurityActions[0];
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public SecurityRuleEvaluationResponseItem(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copied values replace these defaults.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public SecurityRuleEvaluationResponseItem(bool populateExtensively) : this()
		{
			// No child objects to pre-populate.
			Init(initOptional:false);
		}


		/// <summary>
		/// Helper method to initialize optional complex type instances.
		/// </summary>
		public void Init(bool initOptional) 
		{
		}
	}
}
