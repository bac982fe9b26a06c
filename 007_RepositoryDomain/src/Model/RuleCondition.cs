namespace Repository.Domain.Model
{
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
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
	/// Rule condition.
	/// </summary>
	[DataContract]
	[Resource(Name="RuleCondition", FullName="RuleCondition", Operations=Operations.All)]
	public class RuleCondition : AbstractSchemaPathObject
	{
		/// <summary>
		/// Property.
		/// </summary>
		[DataMember(Name="Property", IsRequired=false)]
		public string Property { get; set; }

		/// <summary>
		/// Operator.
		/// </summary>
		[DataMember(Name="Operator", IsRequired=false)]
		public string Operator { get; set; }

		/// <summary>
		/// Value.
		/// </summary>
		[DataMember(Name="Value", IsRequired=false)]
		public string Value { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public RuleCondition()
		{
			// All three parts default to empty strings so a new condition has no null text fields.
			this.Property = "";
			this.Operator = "";
			this.Value = "";
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public RuleCondition(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Source values copied over the empty defaults.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public RuleCondition(bool populateExtensively) : this()
		{
			// No child objects; the flag changes nothing.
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
