using System.Resources;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
    /// <summary>
    /// A recording configuration. Used to see and setup recording in logs.
    /// </summary>    
    [Resource(Name = "RecordingConfiguration", FullName = "RecordingConfiguration", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class RecordingConfiguration : AbstractSchemaPathObject
    {
        /// <summary>
        /// True if recording of the specified log messages is enabled.
        /// </summary>
        [DataMember(Name = "enabled")]
        public bool Enabled { get; set; }

        /// <summary>
        /// The file path that should be used for storage of recording file.
        /// </summary>
        [DataMember(Name = "filePath")]
        public string FilePath { get; set; }

        /// <summary>
        /// The file name template should be used for new files is following ​File_{0}.csv where {0} is the creation date.
        /// </summary>
        [DataMember(Name = "fileNameTemplate")]
        public string FileNameTemplate { get; set; }

        public RecordingConfiguration()
        {
            // FilePath and FileNameTemplate start as empty strings, and Enabled defaults to false,
            // so a default configuration records nothing.
            FilePath = "";
            FileNameTemplate = "";
        }
        /// <summary>
        /// A new instance of RecordingConfiguration class based on an instance of a <c>Repository.Domain.Model.RecordingConfiguration</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.RecordingConfiguration</c> class.</param>
        public RecordingConfiguration(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of RecordingConfiguration class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public RecordingConfiguration(bool populateExtensively)
            : this()
        {
              // This class has no nested objects, so populateExtensively changes nothing here.
              Init(false);
        }

        public void Init(bool initOptional)
        {
        }

    }
}
