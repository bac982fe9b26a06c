/*
 * Holds the token figures of the login access kind, registered as LoginAccessType under
 * AccessTypesInfo. It has a double cost per token and integer counts of allocated, used and
 * unavailable tokens. Unlike the other three kinds, its fourth count is unavailableTokens rather
 * than quarantinedTokens.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AccessTypesInfoLoginAccessType
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "LoginAccessType", FullName = "AccessTypesInfo.LoginAccessType", Operations = Operations.All)]
	public class AccessTypesInfoLoginAccessType : AbstractSchemaPathObject
	{

		#region Members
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
		public AccessTypesInfoLoginAccessType() : base()
		{
		}

		/// <summary>
		/// Chains this(false) and this() first, then passes the source and this instance to the
		/// inherited Copy.
		/// </summary>
		public AccessTypesInfoLoginAccessType(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AccessTypesInfoLoginAccessType(bool populateExtensively) : this()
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
