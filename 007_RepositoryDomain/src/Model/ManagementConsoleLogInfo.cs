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
    /// An instance of the class used when recording an entry in the logs from the management console client. 
    /// </sumarrry>
    [Resource(Name = "ManagementConsoleLogInfo", FullName = "ManagementConsoleLogInfo", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class ManagementConsoleLogInfo : AbstractSchemaPathObject
    {
        /// <summary>
        /// The log level, as specified in Garvovex Sense, for the log entry on of the entries created on the management console client. 
        /// </summary>
        [DataMember(Name = "logLevel")]
        public string LogLevel { get; set; }

        /// <summary>
        /// The name and version of the browser used. Used for reference when logging problems with the management console.
        /// </summary>
        [DataMember(Name = "browser")]
        public string Browser { get; set; }

        /// <summary>
        /// The log message on the client for the log entry.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }

        public ManagementConsoleLogInfo()
        {
            // All three fields start as empty strings, so a log entry without a level, browser or
            // message serializes as empty text rather than null.
            LogLevel = "";
            Browser = "";
            Message = "";
        }

        /// <summary>
        /// A new instance of ManagementConsoleLogInfo class based on an instance of a <c>Repository.Domain.Model.ManagementConsoleLogInfo</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.ManagementConsoleLogInfo</c> class.</param>
        public ManagementConsoleLogInfo(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of ManagementConsoleLogInfo class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public ManagementConsoleLogInfo(bool populateExtensively)
            : this()
        {
            // This class has no nested objects, so populateExtensively has no effect.
            Init(false);
        }

        public void Init(bool initOptional)
        {
        }

    }
}
