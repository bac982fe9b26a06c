namespace Repository.Domain.Model
{
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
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
	/// Represents an audit of a sync (rule application algorithm).
	/// </summary>
	[DataContract]
	[Resource(Name="SyncAudit", FullName="SyncAudit", Operations=Operations.All)]
	public class SyncAudit : AbstractSchemaPathObject
	{
		/// <summary>
		/// The nodes that were part of the sync.
		/// </summary>
		[DataMember(Name="nodes", IsRequired=false)]
		public virtual Dictionary<Guid, SyncAuditNode> Nodes { get; set; }

		/// <summary>
		/// The resources that were part of the sync.
		/// </summary>
		[DataMember(Name="resources", IsRequired=false)]
		public virtual Dictionary<Guid, AuditResource> Resources { get; set; }

		/// <summary>
		/// The rules that were part of the sync.
		/// </summary>
		[DataMember(Name="rules", IsRequired=false)]
		public virtual Dictionary<Guid, AuditRule> Rules { get; set; }

		/// <summary>
		/// The the resource to node/source rule applications determined.
		/// </summary>
		[DataMember(Name="ruleApplication", IsRequired=false)]
		public virtual List<SyncRuleApplicationItem> RuleApplication { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public SyncAudit()
		{
			// All lookups and the application list start empty rather than null.
			this.Nodes = new Dictionary<Guid, SyncAuditNode>();
			this.Resources = new Dictionary<Guid, AuditResource>();
			this.Rules = new Dictionary<Guid, AuditRule>();
			this.RuleApplication = new List<SyncRuleApplicationItem>();
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public SyncAudit(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copy replaces the empty collections with the source values.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public SyncAudit(bool populateExtensively) : this()
		{
			// Init is a no-op with false.
			Init(initOptional:false);
			if (populateExtensively)
			{ 
				// Each sample entry is keyed by the zero Guid. Dictionary.Add throws on a
				// duplicate key, so adding a second zero-keyed entry later would fail.
				Nodes.Add(new Guid(), new SyncAuditNode());
				Resources.Add(new Guid(), new AuditResource());
				Rules.Add(new Guid(), new AuditRule());
				RuleApplication.Add(new SyncRuleApplicationItem());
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
