/*
 * Describes one subject of the audit matrix, registered as Subject under AuditMatrix, as a
 * serializable data contract. It holds a string-to-string property dictionary and a string array
 * of privileges.
 */
using System.Collections.Generic;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AuditMatrixSubject
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "Subject", FullName = "AuditMatrix.Subject", Operations = Operations.All)]
	public class AuditMatrixSubject : AbstractSchemaPathObject
	{

		#region Members
		[System.Runtime.Serialization.DataMember(Name = "subjectProperties")]
		public virtual Dictionary<string, string> SubjectProperties { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "privileges")]
		public virtual string[] Privileges { get; set; }

		#endregion

		#region Constructors
		/// <summary>
		/// SubjectProperties starts empty and Privileges starts as a zero-length array, so neither
		/// is null after construction. The array has a fixed size, so adding privileges means
		/// assigning a new array.
		/// </summary>
		public AuditMatrixSubject() : base()
		{
			SubjectProperties = new Dictionary<string, string>();
			Privileges = new string[0];
		}

		public AuditMatrixSubject(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AuditMatrixSubject(bool populateExtensively) : this()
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
