using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Repository.Domain.Attributes;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System.Data.Entity;
using Repository.Domain.Logging;
using System.Data.Entity.Infrastructure;
using Repository.Domain.Exceptions;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.RulesEngine;

namespace Repository.Domain.Model
{
	/// <summary>
	/// The result of an audit of users, resources, and the rule(s) that applies to the users and resources.
	/// </summary>
	[DataContract]
	[Resource(Name = "AuditPreview", FullName = "AuditPreview", Operations = Operations.All)]
	public partial class AuditPreview : AbstractSchemaPathObject
	{    
		/// <summary>
		/// A dictionary with the key being the user id (16-byte) and the value being the user information.
		/// </summary>
		[DataMember(Name ="users")]
		public virtual Dictionary<System.Guid, AuditUser> Users { get; set; }
        
		/// <summary>
		/// A dictionary with the key being the resource id (16-byte) and the value being the resource information.
		/// </summary>
		[DataMember(Name ="resources")]
		public virtual Dictionary<System.Guid, AuditResource> Resources { get; set; }
        
		/// <summary>
		/// A dictionary with the key being the rule number and the value being the rule information.
		/// </summary>
		[DataMember(Name ="rules")]
		public virtual Dictionary<System.Guid, SystemRule> Rules { get; set; }
        
		/// <summary>
		/// The applied rule(s) for the supplied combinations of user and resources.
		/// </summary>
		[DataMember(Name ="ruleApplication")]
		public virtual List<SystemRuleApplicationItem> RuleApplication { get; set; }

        #region Constructors

        /// <summary>
        /// All four collections start empty but never null, so callers can add to them or enumerate
        /// them without null checks.
        /// </summary>
        public AuditPreview()
		{
            Users = new Dictionary<Guid, AuditUser>();
            Resources = new Dictionary<Guid, AuditResource>();
            Rules = new Dictionary<Guid, SystemRule>();
            RuleApplication = new List<SystemRuleApplicationItem>();

		}

		/// <summary>
		/// The copy runs after the empty collections exist, so any collection it does not set stays
		/// empty rather than null.
		/// </summary>
		public AuditPreview(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// With populateExtensively each collection gets one placeholder entry.
		/// </summary>
		public AuditPreview(bool populateExtensively) : this()
		{
			Init(false);
			// initializing the navigational properties
		    if (populateExtensively)
		    {

		        // Placeholder entries use the all-default Guid as their key. A later Add with that
		        // same key would throw, because a Dictionary rejects duplicate keys.
		        Users.Add(default(Guid), new AuditUser());
		        Resources.Add(default(Guid), new AuditResource());
		        Rules.Add(default(Guid), new SystemRule());
		        // The list also gets one default item, so each collection holds exactly one entry.
		        RuleApplication.Add(new SystemRuleApplicationItem());
		    }
        }

		#endregion Constructors

		#region Init methods

			/// <summary>
			/// Empty body; it has no effect on any collection.
			/// </summary>
			public void Init(bool initOptional)
			{
			}


		#endregion Init methods

		#region Navigation properties




		#endregion Navigation properties

		#region Navigation properties representation

		#region GetNavigationUris
				#endregion GetNavigationUris

        #endregion Navigation properties representation

    }
}
