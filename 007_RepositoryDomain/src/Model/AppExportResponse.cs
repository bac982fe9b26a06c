/*
 * Reports an app export as a serializable data contract: an export token and an app ID as Guids, a
 * download path string and a cancelled flag.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AppExportResponse
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "AppExportResponse", FullName = "AppExportResponse", Operations = Operations.All)]
	public class AppExportResponse : AbstractSchemaPathObject
	{
		
		#region Members
		[System.Runtime.Serialization.DataMember(Name = "exportToken")]
		public System.Guid ExportToken { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "appId")]
		public System.Guid AppId { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "downloadPath")]
		public string DownloadPath { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "cancelled")]
		public bool Cancelled { get; set; }

		#endregion

		#region Constructors
		/// <summary>
		/// DownloadPath starts empty rather than null, and Cancelled starts false. ExportToken and
		/// AppId keep the Guid default until assigned or copied.
		/// </summary>
		public AppExportResponse() : base()
		{
			DownloadPath = "";
			Cancelled = false;
		}

		/// <summary>
		/// Runs the defaults above and Init(false) before Copy receives the source and this
		/// instance.
		/// </summary>
		public AppExportResponse(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AppExportResponse(bool populateExtensively) : this()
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
