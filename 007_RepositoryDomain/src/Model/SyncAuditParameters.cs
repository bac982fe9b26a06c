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
	[Resource(Name="SyncAuditParameters", FullName="SyncAuditParameters", Operations=Operations.All)]
	public class SyncAuditParameters : AbstractSchemaPathObject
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
		/// Base constructor.
		/// </summary>
		public SyncAuditParameters()
		{
			// ResourceType defaults to empty text.
			this.ResourceType = "";
			// ResourceFilter defaults to empty rather than null, so no extra filter is carried by
			// default.
			this.ResourceFilter = "";
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public SyncAuditParameters(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copied values override the empty defaults.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public SyncAuditParameters(bool populateExtensively) : this()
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
