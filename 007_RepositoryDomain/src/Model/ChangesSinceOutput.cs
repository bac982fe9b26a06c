/*
 * Describes one reported change: its ChangeType, the changed object's Guid id, its type name, when
 * the change happened, and the changed object itself. The default constructor sets Type to an
 * empty string and ChangeDate to DateTimeUtilities.SQLMinValue; ChangeType keeps its enum default
 * and Id stays Guid.Empty. All constructors run that default one first, and the repository-object
 * constructor then calls Copy.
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
	/// Returns information about certain changes.
	/// </summary>
	[DataContract]
	[Resource(Name = "ChangesSinceOutput", FullName = "ChangesSinceOutput", Operations = Operations.All)]
	public partial class ChangesSinceOutput : AbstractSchemaPathObject
	{    
		/// <summary>
		/// The change type of the change.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="changetype")]
		public ChangeType ChangeType { get; set; }
        
		/// <summary>
		/// The unique identifier of the changed object.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="id")]
		public System.Guid Id { get; set; }
        
		/// <summary>
		/// The type name of the object.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="type")]
		public string Type { get; set; }
        
		/// <summary>
		/// The date and time when the change occured.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="changedate")]
		public System.DateTime ChangeDate { get; set; }
        
		/// <summary>
		/// Holds the changed object through the IGeneratedRepositoryObject interface, serialized as
		/// "object". No constructor assigns it, so it is null until Copy or a caller sets it.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="object")]
		public virtual IGeneratedRepositoryObject Object { get; set; }

        #region Constructors

        public ChangesSinceOutput()
		{
            Type = "";
            // Uses the same SQLMinValue starting date as CacheInfo and DeletedEntityInfo, not
            // default(DateTime).
            ChangeDate = DateTimeUtilities.SQLMinValue;

		}

		public ChangesSinceOutput(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public ChangesSinceOutput(bool populateExtensively) : this()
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
