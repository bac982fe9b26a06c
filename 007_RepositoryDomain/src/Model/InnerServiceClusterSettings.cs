/*
 * Holds the settings of one service cluster: a persistence mode, two flags, three child objects
 * (database credentials, shared persistence properties and encryption) and a required link back to
 * the owning ServiceCluster. The Immutable flag picks the mode. Mutable instances read and write
 * plain backing fields. Frozen instances reject every setter and resolve each child and the parent
 * from _cache through the matching id field. The SetId helpers change those ids without checking
 * Immutable, so they decide what a frozen instance returns. ToMutable builds an editable copy,
 * turning each child with a non-empty id into its own mutable form.
 */
using System;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Repository.Domain.Model
{
public class InnerServiceClusterSettings : AbstractRepositoryObject
{
 /// <summary>
 /// When true, setters throw, and the four reference getters read the cache instead of their object
 /// fields.
 /// </summary>
 public bool Immutable;
 /// <summary>
 /// Only the frozen reference getters use this cache, so it must be set before they are read on a
 /// frozen instance.
 /// </summary>
 public ICachedEntity _cache;
 public System.Guid _id;
 public System.DateTime _createdDate;
 public System.DateTime _modifiedDate;
 public string _modifiedByUserName;
 public PersistenceModeEnum _persistenceMode;
 /// <summary>
 /// Key for the frozen DatabaseCredentials getter. ToMutable also tests it to decide whether to
 /// convert that child.
 /// </summary>
 public System.Guid DatabaseCredentialsId;
 public ServiceClusterSettingsDbCredentials _databaseCredentials;
 /// <summary>
 /// Key for the frozen SharedPersistenceProperties getter, and the test ToMutable uses for that
 /// child.
 /// </summary>
 public System.Guid SharedPersistencePropertiesId;
 public ServiceClusterSettingsSharedPersistenceProperties _sharedPersistenceProperties;
 public bool _dataCollection;
 /// <summary>
 /// Key for the frozen Encryption getter, and the test ToMutable uses for that child.
 /// </summary>
 public System.Guid EncryptionId;
 public ServiceClusterSettingsEncryption _encryption;
 public bool _tasksImpersonation;
 public ServiceCluster _ServiceCluster;
 /// <summary>
 /// Key for the frozen ServiceCluster getter.
 /// </summary>
 public System.Guid ServiceClusterId;
 #region Properties
 public override System.Guid ID
 {
   get
   {
     return _id;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettings", "id");
     _id = value;
   }
 }
 public override System.DateTime CreatedDate
 {
   get
   {
     return _createdDate;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettings", "createdDate");
     _createdDate = value;
   }
 }
 public override System.DateTime ModifiedDate
 {
   get
   {
     return _modifiedDate;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettings", "modifiedDate");
     _modifiedDate = value;
   }
 }
 public override string ModifiedByUserName
 {
   get
   {
     return _modifiedByUserName;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettings", "modifiedByUserName");
     _modifiedByUserName = value;
   }
 }
 public virtual PersistenceModeEnum PersistenceMode
 {
   get
   {
     return _persistenceMode;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettings", "persistenceMode");
     _persistenceMode = value;
   }
 }
 /// <summary>
 /// Skips the Immutable check, unlike the property setters.
 /// </summary>
 public void DatabaseCredentialsIdSetId(System.Guid id)
 {
   if (DatabaseCredentialsId != id)
   {
     DatabaseCredentialsId = id;
   }
 }
 /// <summary>
 /// Frozen: whatever the cache returns for DatabaseCredentialsId. Mutable: the object last assigned
 /// here.
 /// </summary>
 public virtual ServiceClusterSettingsDbCredentials DatabaseCredentials
 {
   get
   {
     if (Immutable)
     {
       return _cache.Get<ServiceClusterSettingsDbCredentials>(DatabaseCredentialsId);
     }
     return _databaseCredentials;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettings", "databaseCredentials");
     _databaseCredentials = value;
   }
 }
 public void SharedPersistencePropertiesIdSetId(System.Guid id)
 {
   if (SharedPersistencePropertiesId != id)
   {
     SharedPersistencePropertiesId = id;
   }
 }
 public virtual ServiceClusterSettingsSharedPersistenceProperties SharedPersistenceProperties
 {
   get
   {
     if (Immutable)
     {
       return _cache.Get<ServiceClusterSettingsSharedPersistenceProperties>(SharedPersistencePropertiesId);
     }
     return _sharedPersistenceProperties;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettings", "sharedPersistenceProperties");
     _sharedPersistenceProperties = value;
   }
 }
 public virtual bool DataCollection
 {
   get
   {
     return _dataCollection;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettings", "dataCollection");
     _dataCollection = value;
   }
 }
 public void EncryptionIdSetId(System.Guid id)
 {
   if (EncryptionId != id)
   {
     EncryptionId = id;
   }
 }
 public virtual ServiceClusterSettingsEncryption Encryption
 {
   get
   {
     if (Immutable)
     {
       return _cache.Get<ServiceClusterSettingsEncryption>(EncryptionId);
     }
     return _encryption;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettings", "encryption");
     _encryption = value;
   }
 }
 public virtual bool TasksImpersonation
 {
   get
   {
     return _tasksImpersonation;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettings", "tasksImpersonation");
     _tasksImpersonation = value;
   }
 }
 /// <summary>
 /// DataAnnotations validation reads this through the getter. On a frozen instance it therefore
 /// checks the cached parent, not _ServiceCluster.
 /// </summary>
 [Required]
 public virtual ServiceCluster ServiceCluster
 {
   get
   {
     if (Immutable)
     {
       return _cache.Get<ServiceCluster>(ServiceClusterId);
     }
     return _ServiceCluster;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettings", "ServiceCluster");
     _ServiceCluster = value;
   }
 }
 public void ServiceClusterIdSetId(System.Guid id)
 {
   if (ServiceClusterId != id)
   {
     ServiceClusterId = id;
   }
 }
 #endregion
 #region Constructors and converters
 /// <summary>
 /// Leaves PersistenceMode at its enum default, both flags false and all references null.
 /// </summary>
 public InnerServiceClusterSettings()
 {
   _id = default(System.Guid);
   _createdDate = DateTimeUtilities.SQLMinValue;
   _modifiedDate = DateTimeUtilities.SQLMinValue;
   _modifiedByUserName = "";
 }
 /// <summary>
 /// Returns this when already mutable. Otherwise it copies the scalars and converts each child
 /// whose id is non-empty, so a null cache result stays null. For example, with
 /// DatabaseCredentialsId set and EncryptionId empty, the copy gets a mutable credentials object
 /// and a null Encryption. The parent ServiceCluster is reused without conversion.
 /// </summary>
 public InnerServiceClusterSettings ToMutable()
 {
   if (!Immutable) return this;
   var mutable = new InnerServiceClusterSettings();
   mutable._cache = _cache;
   mutable.ID = ID;
   mutable.CreatedDate = CreatedDate;
   mutable.ModifiedDate = ModifiedDate;
   mutable.ModifiedByUserName = ModifiedByUserName;
   mutable.PersistenceMode = PersistenceMode;
   if (DatabaseCredentialsId != System.Guid.Empty) mutable.DatabaseCredentials = DatabaseCredentials?.ToMutable();
   if (SharedPersistencePropertiesId != System.Guid.Empty) mutable.SharedPersistenceProperties = SharedPersistenceProperties?.ToMutable();
   mutable.DataCollection = DataCollection;
   if (EncryptionId != System.Guid.Empty) mutable.Encryption = Encryption?.ToMutable();
   mutable.TasksImpersonation = TasksImpersonation;
   mutable.ServiceCluster = this.ServiceCluster;
   mutable.Immutable = false;
   return mutable;
 }
 #endregion
 #region Reference Get functions
 
 /// <summary>
 /// Gives Guid.Empty whatever property name is passed.
 /// </summary>
 public override System.Guid GetRelatedObjectID(string propertyName)
 {
   return System.Guid.Empty;
 }
 
 #endregion
 #region Related Entities for Security
 /// <summary>
 /// Returns a fresh empty list, so no entities are listed for security checks.
 /// </summary>
 public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
 {
   return new List<Tuple<Type,Guid>>();
 }
 #endregion
}
}
