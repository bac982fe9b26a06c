/*
 * Records one deleted entity: its object type and Guid id, the deletion time, a deleted-by user
 * string and the entity content as a string. Every property carries InCondensed as well as
 * DataMember. The default constructor sets the three strings to empty and DeletedDate to
 * DateTimeUtilities.SQLMinValue, leaving ObjectID at Guid.Empty. The other constructors build on
 * it, and the repository-object one calls Copy last.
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
	[DataContract]
	[Resource(Name = "DeletedEntityInfo", FullName = "DeletedEntityInfo", Operations = Operations.All)]
	public partial class DeletedEntityInfo : AbstractSchemaPathObject
	{    
		[InCondensed]
		[DataMember(Name ="objectType")]
		public string ObjectType { get; set; }
        
		/// <summary>
		/// Serialized as "objectID" with a capital ID, unlike the "id" name the other types here
		/// use; no constructor assigns it.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="objectID")]
		public System.Guid ObjectID { get; set; }
        
		[InCondensed]
		[DataMember(Name ="deletedDate")]
		public System.DateTime DeletedDate { get; set; }
        
		[InCondensed]
		[DataMember(Name ="deletedByUser")]
		public string DeletedByUser { get; set; }
        
		/// <summary>
		/// Serialized as "entityContent"; it starts as an empty string, not null.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="entityContent")]
		public string EntityContent { get; set; }

        #region Constructors

        public DeletedEntityInfo()
		{
            ObjectType = "";
            DeletedDate = DateTimeUtilities.SQLMinValue;
            DeletedByUser = "";
            EntityContent = "";

		}

		public DeletedEntityInfo(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public DeletedEntityInfo(bool populateExtensively) : this()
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
