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
    /// An instance of the object that is used against the engine to create file session - <implements id="GarvovexView.Scriptengine.IEngineWebserviceProxy">REST Session processing IEngineWebserviceProxy</implements>.
    /// </sumarrry>
    [Resource(Name = "OpenAppSessionInput", FullName = "OpenAppSessionInput", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class OpenAppSessionInput : AbstractSchemaPathObject
    {
        /// <summary>
        /// The name of the file to be used for the file based session. 
        /// </summary>
        [DataMember(Name = "fileName")]
        public string FileName { get; set; }

        /// <summary>
        /// The identifier of the App to be opened. It has precedence over the file name property.
        /// </summary>
        [DataMember(Name = "appID")]
        public Guid AppID { get; set; }

        /// <summary>
        /// true to open the app for write, false to open it in read only mode. When in read only mode some object property reading is limited.
        /// </summary>
        [DataMember(Name = "write")]
        public bool Write { get; set; }

        public OpenAppSessionInput()
        {
            // FileName starts empty and AppID stays Guid.Empty. Write defaults to false, so a
            // default input opens the app read-only.
            FileName = "";
        }

        /// <summary>
        /// A new instance of OpenAppSessionInput class based on an instance of a <c>Repository.Domain.Model.OpenAppSessionInput</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.OpenAppSessionInput</c> class.</param>
        public OpenAppSessionInput(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of OpenAppSessionInput class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public OpenAppSessionInput(bool populateExtensively)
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
