/*
 * Describes one token-based access kind, registered as LoginAccessDetails under
 * AccessTypeOverview, as a serializable data contract. It holds an enabled flag, a double
 * TokenCost and integer counts of allocated, used and unavailable tokens, serialized under the
 * camelCase names in the DataMember attributes.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AccessTypeOverviewLoginAccessDetails
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "LoginAccessDetails", FullName = "AccessTypeOverview.LoginAccessDetails", Operations = Operations.All)]
	public class AccessTypeOverviewLoginAccessDetails : AbstractSchemaPathObject
	{

		#region Members
		[System.Runtime.Serialization.DataMember(Name = "enabled")]
		public bool Enabled { get; set; }

		/// <summary>
		/// Declared as a double while the token counts are int, so the cost can hold a fractional
		/// value.
		/// </summary>
		[System.Runtime.Serialization.DataMember(Name = "tokenCost")]
		public double TokenCost { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "allocatedTokens")]
		public int AllocatedTokens { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "usedTokens")]
		public int UsedTokens { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "unavailableTokens")]
		public int UnavailableTokens { get; set; }
		#endregion

		#region Constructors
		public AccessTypeOverviewLoginAccessDetails() : base()
		{
		}

		/// <summary>
		/// Chains through this(false) and this() first, then hands the source and this instance to
		/// the inherited Copy.
		/// </summary>
		public AccessTypeOverviewLoginAccessDetails(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AccessTypeOverviewLoginAccessDetails(bool populateExtensively) : this()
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
