/*
 * Carries the parameters of an audit count as a serializable data contract: a resource type and a
 * resource filter, both strings.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AuditCountParameters
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "AuditCountParameters", FullName = "AuditCountParameters", Operations = Operations.All)]
	public class AuditCountParameters : AbstractSchemaPathObject
	{
		
		#region Members
		[System.Runtime.Serialization.DataMember(Name = "resourceType")]
		public string ResourceType { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "resourceFilter")]
		public string ResourceFilter { get; set; }

		#endregion

		#region Constructors
		/// <summary>
		/// Both strings start empty rather than null. The other constructors chain here, so each
		/// new instance starts with both set.
		/// </summary>
		public AuditCountParameters() : base()
		{
			ResourceType = "";
			ResourceFilter = "";
		}

		/// <summary>
		/// Copy runs last, after these defaults and Init(false).
		/// </summary>
		public AuditCountParameters(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AuditCountParameters(bool populateExtensively) : this()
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
