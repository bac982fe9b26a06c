/*
 * Reports the migration status of one app as a serializable data contract. It holds a Guid ID, a
 * modified flag, an integer status, an integer engine error code and a message. All five members
 * carry the InCondensed attribute as well as DataMember. Construction chains to the parameterless
 * constructor, and the copying constructor calls the inherited Copy last.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AppMigrationStatus
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "AppMigrationStatus", FullName = "AppMigrationStatus", Operations = Operations.All)]
	public class AppMigrationStatus : AbstractSchemaPathObject
	{
		
		#region Members
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[System.Runtime.Serialization.DataMember(Name = "id")]
		public System.Guid Id { get; set; }

		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[System.Runtime.Serialization.DataMember(Name = "hasBeenModified")]
		public bool HasBeenModified { get; set; }

		/// <summary>
		/// Status and EngineErrorCode are plain ints with no range checks in this class, so any int
		/// value can be assigned or read into them.
		/// </summary>
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[System.Runtime.Serialization.DataMember(Name = "status")]
		public int Status { get; set; }

		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[System.Runtime.Serialization.DataMember(Name = "engineErrorCode")]
		public int EngineErrorCode { get; set; }

		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		[System.Runtime.Serialization.DataMember(Name = "message")]
		public string Message { get; set; }

		#endregion

		#region Constructors
		/// <summary>
		/// Only Message gets an explicit default (empty). The int members start at 0 and
		/// HasBeenModified at false.
		/// </summary>
		public AppMigrationStatus() : base()
		{
			Message = "";
		}

		public AppMigrationStatus(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AppMigrationStatus(bool populateExtensively) : this()
		{
			Init(false);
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
