namespace Repository.Domain.Model
{
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Diagnostics.CodeAnalysis;
	using System.IO;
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
	/// A request to evaluate resources against access control rules.
	/// </summary>
	[DataContract]
	[Resource(Name="SecurityRuleEvaluationRequest", FullName="SecurityRuleEvaluationRequest", Operations=Operations.All)]
	public class SecurityRuleEvaluationRequest : AbstractSchemaPathObject
	{
		/// <summary>
		/// A list of resources to be evaluated.
		/// </summary>
		[DataMember(Name="resources", IsRequired=false)]
		public virtual List<GenericRuleResourceObject> Resources { get; set; }

		/// <summary>
		/// A list of privilege to be evaluated for the provided resources.
		/// </summary>
		[DataMember(Name="privileges", IsRequired=false)]
		public virtual SecurityActions[] Privileges { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public SecurityRuleEvaluationRequest()
		{
			// Resources start empty rather than null.
			this.Resources = new List<GenericRuleResourceObject>();
			// Default asks for all four CRUD privileges, same as the by-ID request.
			this.Privileges = new SecurityActions[] { SecurityActions.Create, SecurityActions.Read, SecurityActions.Update, SecurityActions.Delete };
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public SecurityRuleEvaluationRequest(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copy replaces the defaults, including the privilege list.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public SecurityRuleEvaluationRequest(bool populateExtensively) : this()
		{
			Init(initOptional:false);
			if (populateExtensively)
			{ 
				// Pre-population adds a single sample resource object.
				Resources.Add(new GenericRuleResourceObject());
			}
		}


		/// <summary>
		/// Helper method to initialize optional complex type instances.
		/// </summary>
		public void Init(bool initOptional) 
		{
		}
	}
}
