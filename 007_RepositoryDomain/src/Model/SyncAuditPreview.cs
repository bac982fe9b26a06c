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
	/// Represents a sync audit preview - an audit produced using a non-persisted rule.
	/// </summary>
	[DataContract]
	[Resource(Name="SyncAuditPreview", FullName="SyncAuditPreview", Operations=Operations.All)]
	public class SyncAuditPreview : AbstractSchemaPathObject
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
		/// The rules that were part of the sync including the non-persisted rule.
		/// </summary>
		[DataMember(Name="rules", IsRequired=false)]
		public virtual Dictionary<Guid, SystemRule> Rules { get; set; }

		/// <summary>
		/// The resource to node/source rule applications determined.
		/// </summary>
		[DataMember(Name="ruleApplication", IsRequired=false)]
		public virtual List<SyncRuleApplicationItem> RuleApplication { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public SyncAuditPreview()
		{
			// Same layout as SyncAudit, but Rules holds SystemRule rather than AuditRule.
			this.Nodes = new Dictionary<Guid, SyncAuditNode>();
			this.Resources = new Dictionary<Guid, AuditResource>();
			this.Rules = new Dictionary<Guid, SystemRule>();
			this.RuleApplication = new List<SyncRuleApplicationItem>();
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public SyncAuditPreview(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copy replaces the empty collections.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public SyncAuditPreview(bool populateExtensively) : this()
		{
			// Init is a no-op with false.
			Init(initOptional:false);
			if (populateExtensively)
			{ 
				// Sample entries use the zero Guid as key; a second Add with the same key would
				// throw.
				Nodes.Add(new Guid(), new SyncAuditNode());
				Resources.Add(new Guid(), new AuditResource());
				Rules.Add(new Guid(), new SystemRule());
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
