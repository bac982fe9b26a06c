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
	/// A node associated with an audit.
	/// </summary>
	[DataContract]
	[Resource(Name="SyncAuditNode", FullName="SyncAuditNode", Operations=Operations.All)]
	public class SyncAuditNode : AbstractSchemaPathObject
	{
		/// <summary>
		/// ID of node.
		/// </summary>
		[DataMember(Name="id", IsRequired=false)]
		public Guid Id { get; set; }

		/// <summary>
		/// Name of node.
		/// </summary>
		[DataMember(Name="name", IsRequired=false)]
		public string Name { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public SyncAuditNode()
		{
			// Name defaults to empty text; Id stays the zero Guid.
			this.Name = "";
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public SyncAuditNode(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Source values replace the defaults.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public SyncAuditNode(bool populateExtensively) : this()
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
