/*
 * Holds the token figures of the analyzer access kind, registered as AnalyzerAccessType under
 * AccessTypesInfo. It has a double cost per token and integer counts of allocated, used and
 * quarantined tokens, each serialized under the camelCase name in its DataMember attribute.
 * AccessTypesInfo(true) creates one through the parameterless constructor.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AccessTypesInfoAnalyzerAccessType
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "AnalyzerAccessType", FullName = "AccessTypesInfo.AnalyzerAccessType", Operations = Operations.All)]
	public class AccessTypesInfoAnalyzerAccessType : AbstractSchemaPathObject
	{

		#region Members
		[System.Runtime.Serialization.DataMember(Name = "tokenCost")]
		public double TokenCost { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "allocatedTokens")]
		public int AllocatedTokens { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "usedTokens")]
		public int UsedTokens { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "quarantinedTokens")]
		public int QuarantinedTokens { get; set; }
		#endregion

		#region Constructors
		public AccessTypesInfoAnalyzerAccessType() : base()
		{
		}

		/// <summary>
		/// Chains this(false) and this() first, then passes the source and this instance to the
		/// inherited Copy.
		/// </summary>
		public AccessTypesInfoAnalyzerAccessType(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AccessTypesInfoAnalyzerAccessType(bool populateExtensively) : this()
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
