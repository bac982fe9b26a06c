using System;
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
	/// Information about a rule such as id, name and level of access it provides.
	/// </summary>
	[DataContract]
	[Resource(Name = "AuditRule", FullName = "AuditRule", Operations = Operations.All)]
	public partial class AuditRule : AbstractSchemaPathObject
	{    
		/// <summary>
		/// The id (16 bytes) of a rule.
		/// </summary>
		[DataMember(Name ="id")]
		public System.Guid Id { get; set; }
        
		/// <summary>
		/// The name of a rule.
		/// </summary>
		[DataMember(Name ="name")]
		public string Name { get; set; }
        
		/// <summary>
		/// An integer bitmask representing the actions allowed by this rule. See the Actions enumeration for exact values.
		/// </summary>
		[DataMember(Name ="actions")]
		public long Actions { get; set; }
        
		/// <summary>
		/// A boolean value indicating whether or not the rule is disabled.
		/// </summary>
		[DataMember(Name ="disabled")]
		public bool Disabled { get; set; }

        #region Constructors

        /// <summary>
        /// Name starts as null. Actions and Disabled keep their language defaults, so a default
        /// rule grants no action bits and is enabled.
        /// </summary>
        public AuditRule()
		{
            Id = default(System.Guid);
            // Null, not "", so a default rule has no name.
            Name = null;

		}

		/// <summary>
		/// Defaults are set first, then the copy overwrites them from the stored item.
		/// </summary>
		public AuditRule(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// This type has no navigation objects, so populateExtensively makes no difference.
		/// </summary>
		public AuditRule(bool populateExtensively) : this()
		{
			Init(false);
        }

		#endregion Constructors

		#region Init methods

			/// <summary>
			/// Empty body.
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
