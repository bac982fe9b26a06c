/*
 * Describes one token-based access kind, registered as UserAccessDetails under AccessTypeOverview,
 * as a serializable data contract. It holds an enabled flag, a double TokenCost and integer counts
 * of allocated, used and quarantined tokens, serialized under the camelCase names in the
 * DataMember attributes.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AccessTypeOverviewUserAccessDetails
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "UserAccessDetails", FullName = "AccessTypeOverview.UserAccessDetails", Operations = Operations.All)]
	public class AccessTypeOverviewUserAccessDetails : AbstractSchemaPathObject
	{

		#region Members
		[System.Runtime.Serialization.DataMember(Name = "enabled")]
		public bool Enabled { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "tokenCost")]
		public double TokenCost { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "allocatedTokens")]
		public int AllocatedTokens { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "usedTokens")]
		public int UsedTokens { get; set; }

		/// <summary>
		/// This sibling of the login details type ends with quarantinedTokens where the login type
		/// has unavailableTokens.
		/// </summary>
		[System.Runtime.Serialization.DataMember(Name = "quarantinedTokens")]
		public int QuarantinedTokens { get; set; }
		#endregion

		#region Constructors
		public AccessTypeOverviewUserAccessDetails() : base()
		{
		}

		/// <summary>
		/// Chains through this(false) and this() first, then hands the source and this instance to
		/// the inherited Copy.
		/// </summary>
		public AccessTypeOverviewUserAccessDetails(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AccessTypeOverviewUserAccessDetails(bool populateExtensively) : this()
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
