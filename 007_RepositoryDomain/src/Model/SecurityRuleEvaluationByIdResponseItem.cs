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
	/// A section of a response to an access rule evaluation by ID.
	/// </summary>
	[DataContract]
	[Resource(Name="SecurityRuleEvaluationByIdResponseItem", FullName="SecurityRuleEvaluationByIdResponseItem", Operations=Operations.All)]
	public class SecurityRuleEvaluationByIdResponseItem : AbstractSchemaPathObject
	{
		/// <summary>
		/// Resource type.
		/// </summary>
		[DataMember(Name="resourceType", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public string ResourceType { get; set; }

		/// <summary>
		/// ID of the resource.
		/// </summary>
		[DataMember(Name="resourceId", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public Guid ResourceId { get; set; }

		/// <summary>
		/// A list of members allowed perform CRUD operations.
		/// </summary>
		[DataMember(Name="privileges", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public virtual SecurityActions[] Privileges { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public SecurityRuleEvaluationByIdResponseItem()
		{
			// ResourceType defaults to empty text.
			this.ResourceType = "";
			// Privileges start as an empty array, meaning no operation is granted until filled in.
			this.Privileges = new SecurityActions[0];
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public SecurityRuleEvaluationByIdResponseItem(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copied values replace the empty defaults.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public SecurityRuleEvaluationByIdResponseItem(bool populateExtensively) : this()
		{
			// No child objects; the flag has no effect.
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
