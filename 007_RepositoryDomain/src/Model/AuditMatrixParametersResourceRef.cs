/*
 * Describes one reference inside an audit matrix request: an LDAP filter text and a single Guid
 * selection, written as "resourceFilter" and "selection". AuditMatrixParameters uses this same
 * type for both its resource reference and its subject reference. Every constructor path ends in
 * the default one, which sets the filter to an empty string and the selection to default(Guid).
 * The repository-object constructor then calls Copy on top of those defaults.
 */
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
	/// A scope or resource reference parameter.
	/// </summary>
	[DataContract]
	[Resource(Name = "ResourceRef", FullName = "AuditMatrixParameters.ResourceRef", Operations = Operations.All)]
	public partial class AuditMatrixParametersResourceRef : AbstractSchemaPathObject
	{    
		/// <summary>
		/// LDAP filter expression used to filter resources to audit against
		/// </summary>
		[DataMember(Name ="resourceFilter")]
		public string ResourceFilter { get; set; }
        
		/// <summary>
		/// An optional single selection of a resource ID.
		/// </summary>
		[DataMember(Name ="selection")]
		public System.Guid Selection { get; set; }

        #region Constructors

        public AuditMatrixParametersResourceRef()
		{
            ResourceFilter = "";
            // default(Guid) is Guid.Empty, the same value an unassigned Guid property already
            // holds, so this line only states the starting value explicitly.
            Selection = default(System.Guid);

		}

		public AuditMatrixParametersResourceRef(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AuditMatrixParametersResourceRef(bool populateExtensively) : this()
		{
			Init(false);
        }

		#endregion Constructors

		#region Init methods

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
