/*
 * Carries a resource's Guid id and name as one entry of an audit result; AuditPreview keys its
 * Resources dictionary by Guid and stores these as the values. The default constructor leaves Id
 * at Guid.Empty and Name at null. The other constructors build on it, and the repository-object
 * one calls Copy afterwards.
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
	/// Information about a resource such as id and name.
	/// </summary>
	[DataContract]
	[Resource(Name = "AuditResource", FullName = "AuditResource", Operations = Operations.All)]
	public partial class AuditResource : AbstractSchemaPathObject
	{    
		/// <summary>
		/// The id (16-bytes) of a resource.
		/// </summary>
		[DataMember(Name ="id")]
		public System.Guid Id { get; set; }
        
		/// <summary>
		/// The name of a resource.
		/// </summary>
		[DataMember(Name ="name")]
		public string Name { get; set; }

        #region Constructors

        public AuditResource()
		{
            Id = default(System.Guid);
            // Name starts as null, not as an empty string as AuditUser's name does, so readers of
            // a new or partly copied instance must allow for null.
            Name = null;

		}

		public AuditResource(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AuditResource(bool populateExtensively) : this()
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
