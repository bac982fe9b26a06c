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
    /// An instance of the object that is gives you the temporary file and id of the session. - <implements id="GarvovexView.Scriptengine.IEngineWebserviceProxy">REST Session processing IEngineWebserviceProxy</implements>.
    /// </sumarrry>
    [Resource(Name = "OpenAppSessionOutput", FullName = "OpenAppSessionOutput", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class OpenAppSessionOutput : AbstractSchemaPathObject
    {
        /// <summary>
        /// The temporary file name. 
        /// </summary>
        [DataMember(Name = "temporaryFileName")]
        public string TemporaryFileName { get; set; }

        /// <summary>
        /// The identifier of the session created. 
        /// </summary>
        [DataMember(Name = "sessionID")]
        public Guid SessionID { get; set; }

        public OpenAppSessionOutput()
        {
            // TemporaryFileName starts empty and SessionID stays Guid.Empty until a session is
            // created.
            TemporaryFileName = "";
        }

        /// <summary>
        /// A new instance of OpenAppSessionOutput class based on an instance of a <c>Repository.Domain.Model.OpenAppSessionOutput</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.OpenAppSessionOutput</c> class.</param>
        public OpenAppSessionOutput(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of OpenAppSessionOutput class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public OpenAppSessionOutput(bool populateExtensively)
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
