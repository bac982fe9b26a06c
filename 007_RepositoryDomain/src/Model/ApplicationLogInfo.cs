/*
 * Carries one log entry as a serializable data contract, with a log level, an application name and
 * a message, all held as strings.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class ApplicationLogInfo
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "ApplicationLogInfo", FullName = "ApplicationLogInfo", Operations = Operations.All)]
	public class ApplicationLogInfo : AbstractSchemaPathObject
	{

		#region Members
		[System.Runtime.Serialization.DataMember(Name = "logLevel")]
		public string LogLevel { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "applicationName")]
		public string ApplicationName { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "message")]
		public string Message { get; set; }

		#endregion

		#region Constructors
		/// <summary>
		/// All three strings start empty rather than null. Every other constructor chains here, so
		/// each instance begins with them set.
		/// </summary>
		public ApplicationLogInfo() : base()
		{
			LogLevel = "";
			ApplicationName = "";
			Message = "";
		}

		/// <summary>
		/// Copy runs after these defaults and Init(false), with the source and this instance.
		/// </summary>
		public ApplicationLogInfo(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public ApplicationLogInfo(bool populateExtensively) : this()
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
