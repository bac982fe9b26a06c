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
	/// A resource type and ID to evaluate access control rules with respect to.
	/// </summary>
	[DataContract]
	[Resource(Name="SecurityRuleEvaluationByIdObject", FullName="SecurityRuleEvaluationByIdObject", Operations=Operations.All)]
	public class SecurityRuleEvaluationByIdObject : AbstractSchemaPathObject
	{
		/// <summary>
		/// Resource type.
		/// </summary>
		[DataMember(Name="resourceType", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public string ResourceType { get; set; }

		/// <summary>
		/// ID of the resource to be evaluated.
		/// </summary>
		[DataMember(Name="resourceId", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public Guid ResourceId { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public SecurityRuleEvaluationByIdObject()
		{
			// ResourceType defaults to empty; ResourceId stays the all-zero Guid until set.
			this.ResourceType = "";
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public SecurityRuleEvaluationByIdObject(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copy overwrites the defaults with the source object's values.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public SecurityRuleEvaluationByIdObject(bool populateExtensively) : this()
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
