/*
 * Describes one archived log as a serializable data contract: a Guid ID, a location string and a
 * size held as a long.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class ArchivedLog
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "ArchivedLog", FullName = "ArchivedLog", Operations = Operations.All)]
	public class ArchivedLog : AbstractSchemaPathObject
	{
		
		#region Members
		[System.Runtime.Serialization.DataMember(Name = "id")]
		public System.Guid Id { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "location")]
		public string Location { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "size")]
		public long Size { get; set; }

		#endregion

		#region Constructors
		/// <summary>
		/// Location starts empty rather than null. Size starts at 0, and as a long it can hold
		/// values beyond the int range.
		/// </summary>
		public ArchivedLog() : base()
		{
			Location = "";
		}

		public ArchivedLog(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public ArchivedLog(bool populateExtensively) : this()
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
