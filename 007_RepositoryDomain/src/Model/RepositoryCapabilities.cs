/*
 * A serializable data contract of four capability flags, each a plain bool property that starts as
 * false, with none of the inner-object or copy-on-write handling of the repository entities.
 */
using Repository.Domain.Attributes;

using System.Runtime.Serialization;

using Repository.Domain.Validation;
using Repository.Domain.Model.Interfaces;


using System.ComponentModel.DataAnnotations;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;


using System.Linq; 




namespace Repository.Domain.Model
{
    [DataContract]
    [Resource(Name = "RepositoryCapabilities", 
        FullName = "RepositoryCapabilities", 
        Operations = Operations.All)]
    public class RepositoryCapabilities: AbstractSchemaPathObject
    {

[DataMember(Name = "hybridCloud")]
public bool HybridCloud { get; set; }


[DataMember(Name = "sharedPersistence")]
public bool SharedPersistence { get; set; }


[DataMember(Name = "floatingCentral")]
public bool FloatingCentral { get; set; }


[DataMember(Name = "appImportFolderOnShare")]
public bool AppImportFolderOnShare { get; set; }
        
        
        
        /// <summary>
        /// Sets nothing, so all four flags stay false.
        /// </summary>
        public RepositoryCapabilities()
        {


        }
        
        
        
        
        
        
        
        
        /// <summary>
        /// Chains through this(false) to the empty constructor, then lets the base Copy fill the
        /// flags from repositoryObject.
        /// </summary>
        public RepositoryCapabilities(IRepositoryObject repositoryObject):this(false)
        {
            this.Copy(repositoryObject ,this);
        }
        
        public RepositoryCapabilities(bool populateExtensively)
            : this()
        {
            // Init is empty, so populateExtensively has no effect.
            this.Init(false);
        }
        
        public void Init(bool initOptional)
        {
        }
        
        
        
        
        
        
        
    }
}
