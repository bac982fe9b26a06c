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
	/// A request to evaluate resources specified by ID against access control rules.
	/// </summary>
	[DataContract]
	[Resource(Name="SecurityRuleEvaluationByIdRequest", FullName="SecurityRuleEvaluationByIdRequest", Operations=Operations.All)]
	public class SecurityRuleEvaluationByIdRequest : AbstractSchemaPathObject
	{
		/// <summary>
		/// A list of resources to be evaluated.
		/// </summary>
		[DataMember(Name="resources", IsRequired=false)]
		public virtual List<SecurityRuleEvaluationByIdObject> Resources { get; set; }

		/// <summary>
		/// A list of privilege to be evaluated for the provided resources.
		/// </summary>
		[DataMember(Name="privileges", IsRequired=false)]
		public virtual SecurityActions[] Privileges { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public SecurityRuleEvaluationByIdRequest()
		{
			// Resources start empty so items can be added directly.
			this.Resources = new List<SecurityRuleEvaluationByIdObject>();
			// By default all four CRUD privileges are requested; callers wanting fewer must
			// replace this array.
			this.Privileges = new SecurityActions[] { SecurityActions.Create, SecurityActions.Read, SecurityActions.Update, SecurityActions.Delete };
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public SecurityRuleEvaluationByIdRequest(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copy replaces the default privilege list with the source's values.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public SecurityRuleEvaluationByIdRequest(bool populateExtensively) : this()
		{
			Init(initOptional:false);
			if (populateExtensively)
			{ 
				// Pre-population adds one sample resource with empty type and zero Guid.
				Resources.Add(new SecurityRuleEvaluationByIdObject());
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
