/*
 * Represents an audit matrix as a serializable data contract: a list of AuditMatrixElement entries
 * plus dictionaries of resources and subjects keyed by Guid. The parameterless constructor creates
 * all three collections empty. The bool constructor with true adds one default element, resource
 * and subject, and the copying constructor passes false before calling the inherited Copy.
 */
using System.Collections.Generic;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using System;

namespace Repository.Domain.Model
{
	#region Class AuditMatrix
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "AuditMatrix", FullName = "AuditMatrix", Operations = Operations.All)]
	public class AuditMatrix : AbstractSchemaPathObject
	{

		#region Members
		[System.Runtime.Serialization.DataMember(Name = "matrix")]
		public virtual List<AuditMatrixElement> Matrix { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "resources")]
		public virtual Dictionary<System.Guid, AuditMatrixResource> Resources { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "subjects")]
		public virtual Dictionary<System.Guid, AuditMatrixSubject> Subjects { get; set; }
		#endregion

		#region Constructors
		public AuditMatrix() : base()
		{
			this.Matrix = new List<AuditMatrixElement>();
			Resources = new Dictionary<System.Guid, AuditMatrixResource>();
			Subjects = new Dictionary<System.Guid, AuditMatrixSubject>();
		}

		public AuditMatrix(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AuditMatrix(bool populateExtensively) : this()
		{
			Init(false);
			// Example: new AuditMatrix(true) ends with Matrix.Count, Resources.Count and
			// Subjects.Count all at 1, with the resource and the subject each under a default Guid
			// key. new AuditMatrix(false) leaves all three counts at 0.
			if (populateExtensively)
			{
				this.Matrix.Add(new AuditMatrixElement());
				Resources.Add(new System.Guid(), new AuditMatrixResource());
				Subjects.Add(new System.Guid(), new AuditMatrixSubject());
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
