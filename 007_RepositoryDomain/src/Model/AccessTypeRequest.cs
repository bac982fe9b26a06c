/*
 * Carries the inputs of an access type request as a serializable data contract: a session ID, a
 * hostname, an access context and an app ID held as a Guid. Every constructor reaches the
 * parameterless one by chaining. That constructor sets both strings to empty and the context to
 * AccessContextEnum.Default, so a new request has no null strings.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AccessTypeRequest
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "AccessTypeRequest", FullName = "AccessTypeRequest", Operations = Operations.All)]
	public class AccessTypeRequest : AbstractSchemaPathObject
	{
		
		#region Members
		[System.Runtime.Serialization.DataMember(Name = "sessionID")]
		public string SessionID { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "hostname")]
		public string Hostname { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "accessContext")]
		public AccessContextEnum AccessContext { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "appID")]
		public System.Guid AppID { get; set; }

		#endregion

		#region Constructors
		public AccessTypeRequest() : base()
		{
			SessionID = "";
			Hostname = "";
			AccessContext = AccessContextEnum.Default;
		}

		/// <summary>
		/// The order is base(), the parameterless defaults, Init(false) and then Copy, so the
		/// defaults run before Copy and cannot overwrite what it sets.
		/// </summary>
		public AccessTypeRequest(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AccessTypeRequest(bool populateExtensively) : this()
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
