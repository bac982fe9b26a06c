/*
 * Aggregates token totals with one nested object per access kind (professional, user, login and
 * analyzer), all serialized as a data contract under the camelCase names in the DataMember
 * attributes. The nested objects stay null unless the bool constructor is called with true, which
 * creates one default instance of each. The copying constructor passes false, so they are still
 * null when Copy is called.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AccessTypesInfo
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "AccessTypesInfo", FullName = "AccessTypesInfo", Operations = Operations.All)]
	public class AccessTypesInfo : AbstractSchemaPathObject
	{

		#region Members
		[System.Runtime.Serialization.DataMember(Name = "totalTokens")]
		public int TotalTokens { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "availableTokens")]
		public int AvailableTokens { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "professionalAccessType")]
		public virtual AccessTypesInfoProfessionalAccessType ProfessionalAccessType { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "userAccessType")]
		public virtual AccessTypesInfoUserAccessType UserAccessType { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "loginAccessType")]
		public virtual AccessTypesInfoLoginAccessType LoginAccessType { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "analyzerAccessType")]
		public virtual AccessTypesInfoAnalyzerAccessType AnalyzerAccessType { get; set; }

		#endregion

		#region Constructors
		public AccessTypesInfo() : base()
		{
		}

		public AccessTypesInfo(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AccessTypesInfo(bool populateExtensively) : this()
		{
			Init(false);
			// Only this branch fills the nested members. After new AccessTypesInfo() all four are
			// null, so callers reading them must check for null.
			if (populateExtensively)
			{
				ProfessionalAccessType = new AccessTypesInfoProfessionalAccessType();
				UserAccessType = new AccessTypesInfoUserAccessType();
				LoginAccessType = new AccessTypesInfoLoginAccessType();
				AnalyzerAccessType = new AccessTypesInfoAnalyzerAccessType();
			}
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
