/*
 * Carries the outcome of an access type request as a serializable data contract: whether access
 * was granted, the AccessTypeEnum chosen, a result code and a duration string.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AccessTypeResult
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "AccessTypeResult", FullName = "AccessTypeResult", Operations = Operations.All)]
	public class AccessTypeResult : AbstractSchemaPathObject
	{
		
		#region Members
		[System.Runtime.Serialization.DataMember(Name = "accessGranted")]
		public bool AccessGranted { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "accessType")]
		public AccessTypeEnum AccessType { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "accessTypeResultCode")]
		public AccessTypeResultCodeEnum AccessTypeResultCode { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "duration")]
		public string Duration { get; set; }

		#endregion

		#region Constructors
		/// <summary>
		/// Example: new AccessTypeResult() gives AccessGranted false (the bool default), AccessType
		/// None, AccessTypeResultCode Ok and Duration empty. The other constructors chain here, so
		/// they start from the same values.
		/// </summary>
		public AccessTypeResult() : base()
		{
			AccessType = AccessTypeEnum.None;
			AccessTypeResultCode = AccessTypeResultCodeEnum.Ok;
			Duration = "";
		}

		/// <summary>
		/// Copy runs after those defaults and Init(false), so nothing later in construction resets
		/// what it writes.
		/// </summary>
		public AccessTypeResult(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AccessTypeResult(bool populateExtensively) : this()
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
