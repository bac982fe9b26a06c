/*
 * Carries one set of counters as a serializable data contract: an enabled flag plus integer counts
 * for total, allocated, used, quarantined, excess and available. Each is written under the
 * camelCase name in its DataMember attribute. The Resource attribute registers the type as Details
 * under AccessTypeOverview. Construction always ends in the parameterless constructor, and the
 * copying constructor calls the inherited Copy last.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AccessTypeOverviewDetails
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "Details", FullName = "AccessTypeOverview.Details", Operations = Operations.All)]
	public class AccessTypeOverviewDetails : AbstractSchemaPathObject
	{

		#region Members
		[System.Runtime.Serialization.DataMember(Name = "enabled")]
		public bool Enabled { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "total")]
		public int Total { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "allocated")]
		public int Allocated { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "used")]
		public int Used { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "quarantined")]
		public int Quarantined { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "excess")]
		public int Excess { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "available")]
		public int Available { get; set; }

		#endregion

		#region Constructors
		public AccessTypeOverviewDetails() : base()
		{
		}

		/// <summary>
		/// Runs this(false), which runs this() and base(), before Copy, so the object is fully
		/// constructed when Copy receives the source and this instance.
		/// </summary>
		public AccessTypeOverviewDetails(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AccessTypeOverviewDetails(bool populateExtensively) : this()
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
