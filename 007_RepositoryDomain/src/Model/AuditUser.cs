/*
 * Holds a user's Guid id plus the user id, user directory and name strings as one audit result
 * entry; AuditPreview stores these in its Users dictionary keyed by Guid. The default constructor
 * sets the three strings to empty and does not assign Id, which stays Guid.Empty. The boolean
 * constructor runs that default constructor and then Init(false), and the repository-object
 * constructor adds a Copy call after both.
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
	/// A user with id in external (QRS) format.
	/// </summary>
	[DataContract]
	[Resource(Name = "AuditUser", FullName = "AuditUser", Operations = Operations.All)]
	public partial class AuditUser : AbstractSchemaPathObject
	{    
		/// <summary>
		/// The user id (16 bytes).
		/// </summary>
		[DataMember(Name ="id")]
		public System.Guid Id { get; set; }
        
		/// <summary>
		/// The id of a user.
		/// </summary>
		[DataMember(Name ="userId")]
		public string UserId { get; set; }
        
		/// <summary>
		/// The user's directory.
		/// </summary>
		[DataMember(Name ="userDirectory")]
		public string UserDirectory { get; set; }
        
		/// <summary>
		/// The user's name.
		/// </summary>
		[DataMember(Name ="name")]
		public string Name { get; set; }

        #region Constructors

        public AuditUser()
		{
            // All three strings start empty rather than null, unlike AuditResource.Name, so the
            // string members of a new AuditUser can be used without a null check.
            UserId = "";
            UserDirectory = "";
            Name = "";

		}

		public AuditUser(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AuditUser(bool populateExtensively) : this()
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
