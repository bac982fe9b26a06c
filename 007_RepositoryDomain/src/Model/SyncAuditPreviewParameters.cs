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
	/// A container of several parameters used to perform a sync audit.
	/// </summary>
	[DataContract]
	[Resource(Name="SyncAuditPreviewParameters", FullName="SyncAuditPreviewParameters", Operations=Operations.All)]
	public class SyncAuditPreviewParameters : AbstractSchemaPathObject
	{
		/// <summary>
		/// The resource type to sync.
		/// </summary>
		[DataMember(Name="resourceType", IsRequired=false)]
		public string ResourceType { get; set; }

		/// <summary>
		/// Optional where clause to apply additional filtering of source resources matching the resource type.
		/// </summary>
		[DataMember(Name="resourceFilter", IsRequired=false)]
		public string ResourceFilter { get; set; }

		/// <summary>
		/// Rule conditions, rules will be constructed from the provided rule properties and tested.
		/// </summary>
		[DataMember(Name="ruleConditions", IsRequired=false)]
		public string RuleConditions { get; set; }

		/// <summary>
		/// Rule actions, a number depicting bitwise rule actions.
		/// </summary>
		[DataMember(Name="actions", IsRequired=false)]
		public long Actions { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public SyncAuditPreviewParameters()
		{
			// Text parameters default to empty strings.
			this.ResourceType = "";
			this.ResourceFilter = "";
			// RuleConditions is a single string, not a list; Actions stays 0, meaning no action
			// bits set.
			this.RuleConditions = "";
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public SyncAuditPreviewParameters(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copied values override the defaults.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public SyncAuditPreviewParameters(bool populateExtensively) : this()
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
