/*
 * Collects audit data as a serializable data contract: dictionaries of users, resources and rules
 * keyed by Guid, plus a list of rule application items. The parameterless constructor creates all
 * four collections empty, so none is null after construction. The bool constructor with true adds
 * one default entry to each collection.
 */
using System.Collections.Generic;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using System;

namespace Repository.Domain.Model
{
	#region Class Audit
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "Audit", FullName = "Audit", Operations = Operations.All)]
	public class Audit : AbstractSchemaPathObject
	{

		#region Members
		[System.Runtime.Serialization.DataMember(Name = "users")]
		public virtual Dictionary<System.Guid, AuditUser> Users { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "resources")]
		public virtual Dictionary<System.Guid, AuditResource> Resources { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "rules")]
		public virtual Dictionary<System.Guid, AuditRule> Rules { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "ruleApplication")]
		public virtual System.Collections.Generic.List<SystemRuleApplicationItem> RuleApplication { get; set; }
		#endregion

		#region Constructors
		public Audit() : base()
		{
			Users = new Dictionary<System.Guid, AuditUser>();
			Resources = new Dictionary<System.Guid, AuditResource>();
			Rules = new Dictionary<System.Guid, AuditRule>();
			RuleApplication = new System.Collections.Generic.List<SystemRuleApplicationItem>();
		}

		/// <summary>
		/// Passes false, so the collections are empty rather than seeded when Copy runs.
		/// </summary>
		public Audit(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public Audit(bool populateExtensively) : this()
		{
			Init(false);
			// Each dictionary is newly created and empty at this point, so adding one entry under
			// a default Guid key succeeds. A second Add with the same key on the same dictionary
			// would throw ArgumentException.
			if (populateExtensively)
			{
				Users.Add(new System.Guid(), new AuditUser());
				Resources.Add(new System.Guid(), new AuditResource());
				Rules.Add(new System.Guid(), new AuditRule());
				RuleApplication.Add(new SystemRuleApplicationItem());
			}
		}

		#endregion

		#region init
		public void Init(bool initOptional)
		{
		}
		#endregion
	}
	#endregion

}
