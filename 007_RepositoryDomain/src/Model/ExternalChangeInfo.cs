using System;
using System.Resources;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
    /// <sumarrry>
    /// Details on a change to an object in the Garvovex Sense repository that has been requested or executed by another engine.
    /// Details on a change to an object in the Garvovex Sense repository. The change was captured either with the use of the external change service
    /// or by using the internal change service in a different Rules Engine interface.
    /// 
    /// This class object is not stored in the repository, but is rather created at runtime.
    /// </sumarrry>
    [Resource(Name = "ExternalChangeInfo", FullName = "ExternalChangeInfo", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class ExternalChangeInfo : AbstractSchemaPathObject
    {
        /// <summary>
        /// The unique identifier for the external change.
        /// </summary>
        public Guid ChangeID { get; set; }

        /// <summary>
        /// What type of change was executed during the change operation.
        /// </summary>
        [DataMember(Name = "changeType")]
        public ChangeType ChangeType { get; set; }

        /// <summary>
        /// The type of object that was changed.
        /// </summary>
        [DataMember(Name = "objectType")]
        public string ObjectType { get; set; }

        /// <summary>
        /// The unique identifier of the object that was changed.
        /// </summary>
        [DataMember(Name = "objectID")]
        public Guid ObjectID { get; set; }

        /// <summary>
        /// The names of the properties that were changed. Applies to object updates, not object creation and deletion.
        /// </summary>
        [DataMember(Name = "changedProperties")]
        public virtual string[] ChangedProperties { get; set; }

        /// <summary>
        /// The unique identifier of the engine in the proxy service cluster where the change was executed.
        /// </summary>
        [DataMember(Name = "engineID")]
        public string EngineID { get; set; }

        /// <summary>
        /// The type of the engine in the proxy service cluster where the change was executed.
        /// </summary>
        [DataMember(Name = "engineType")]
        public string EngineType { get; set; }

        /// <summary>
        /// The unique identifier of the proxy service instance where the change was originally executed. Can be the same as the
        /// value of the engineID properties if the change was executed at the engine where it was captured.
        /// </summary>
        [DataMember(Name = "originatorNodeID")]
        public Guid OriginatorNodeID { get; set; }

        /// <summary>
        /// The hostName of the proxy service instance where the change was originally executed. Can be the same as the
        /// value of the value of the hostName property of the engines value if the change was executed at the engine where it was captured.
        /// </summary>
        [DataMember(Name = "originatorHostName")]
        public string OriginatorHostName { get; set; }

        /// <summary>
        /// An identifier that is the same throughout a change to multiple objects. This allows the Repository Service's Rules Engique to execute 
        /// rules based on all changes regardless of the object type or who executed the change.
        /// </summary>
        [DataMember(Name = "originatorContextID")]
        public string OriginatorContextID { get; set; }

        /// <summary>
        /// The time when the change was in the system.
        /// </summary>
        [DataMember(Name = "createdDate")]
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// The date and time that the object was updated.
        /// </summary>
        [DataMember(Name = "modifiedDate")]
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// A new instance of ExternalChangeInfo class.
        /// </summary>
        public ExternalChangeInfo()
        {
            // Reference properties start as empty strings and an empty array rather than null, so
            // a freshly built instance serializes with empty values and callers can read them
            // without null checks.
            ObjectType = "";
            // ChangedProperties starts empty, which is the expected state for object creation and
            // deletion, where no property names apply.
            ChangedProperties = new string[0];
            EngineID = "";
            EngineType = "";
            OriginatorHostName = "";
            OriginatorContextID = "";
            // Both dates start at DateTimeUtilities.SQLMinValue instead of DateTime.MinValue,
            // which keeps an unset date within the range a SQL date column can hold.
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
        }

        /// <summary>
        /// A new instance of ExternalChangeInfo class based on an instance of a <c>Repository.Domain.Model.ExternalChangeInfo</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.ExternalChangeInfo</c> class.</param>
        public ExternalChangeInfo(IRepositoryObject repositoryObject)
            : this(false)
        {
            // The base constructor runs first through this(false), so defaults are in place before
            // Copy overwrites them with values from the source object.
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of ExternalChangeInfo class.
        /// </summary>
        public ExternalChangeInfo(bool populateExtensively)
            : this()
        {
            // ExternalChangeInfo ignores populateExtensively because it holds no nested objects to
            // build; it only chains to the default constructor.
            Init(false);
		}

        /// <summary>
        /// Init is a hook shared by all these model classes. It is empty here, so calling it with
        /// either flag changes nothing.
        /// </summary>
        public void Init(bool initOptional)
        {
        }

    }
}
