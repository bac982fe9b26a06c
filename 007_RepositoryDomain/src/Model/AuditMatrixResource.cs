/*
 * Describes one resource of the audit matrix, registered as Resource under AuditMatrix, as a
 * serializable data contract. It holds a string-to-string property dictionary and a string array
 * of privileges.
 */
using System.Collections.Generic;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AuditMatrixResource
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "Resource", FullName = "AuditMatrix.Resource", Operations = Operations.All)]
	public class AuditMatrixResource : AbstractSchemaPathObject
	{

		#region Members
		[System.Runtime.Serialization.DataMember(Name = "resourceProperties")]
		public virtual Dictionary<string, string> ResourceProperties { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "privileges")]
		public virtual string[] Privileges { get; set; }
		#endregion

		#region Constructors
		/// <summary>
		/// Privileges starts as a zero-length array, so its Length can be read or looped over right
		/// after construction. The array has a fixed size, so adding privileges means assigning a
		/// new array.
		/// </summary>
		public AuditMatrixResource() : base()
		{
			ResourceProperties = new Dictionary<string, string>();
			Privileges = new string[0];
		}

		public AuditMatrixResource(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AuditMatrixResource(bool populateExtensively) : this()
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
