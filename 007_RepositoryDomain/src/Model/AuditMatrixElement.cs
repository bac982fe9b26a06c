/*
 * Holds one entry of the audit matrix as a serializable data contract: a subject ID, a resource ID
 * and a dictionary from AuditActionResult to a long value. The parameterless constructor creates
 * the dictionary empty. The other constructors chain to it, and the copying constructor then calls
 * the inherited Copy.
 */
using System.Collections.Generic;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    #region Class AuditMatrixElement

    [System.Runtime.Serialization.DataContract]
    [Resource(Name = "AuditMatrixElement", FullName = "AuditMatrixElement", Operations = Operations.All)]
    public class AuditMatrixElement : AbstractSchemaPathObject
    {
        #region Members

        [System.Runtime.Serialization.DataMember(Name = "subjectId")]
        public System.Guid SubjectId { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "resourceId")]
        public System.Guid ResourceId { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "audit")]
        public virtual Dictionary<AuditActionResult, long> Audit { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Unlike the other model constructors, this one does not write base(), but C# still calls
        /// the base parameterless constructor implicitly before the body runs.
        /// </summary>
        public AuditMatrixElement()  
        {
            // Audit starts as an empty dictionary, so it is not null after any constructor.
            this.Audit = new Dictionary<AuditActionResult, long>();
        }

        public AuditMatrixElement(IRepositoryObject repositoryObject) : this(false)
        {
            Copy(repositoryObject, this);
        }

        public AuditMatrixElement(bool populateExtensively) : this()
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
