/*
 * Holds the shared persistence properties of one ServiceClusterSettings: six folder paths, a
 * database host, two port numbers, a failover timeout and a required parent link. All of these are
 * plain values except the parent, so the Immutable flag only does two things. It makes every
 * setter throw, and it makes the parent getter read _cache by ServiceClusterSettingsId instead of
 * _ServiceClusterSettings. The constructor fills every string with an empty string and gives the
 * timeout a default. ToMutable copies each value into a new editable instance, with no child
 * objects to convert.
 */
using System;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Repository.Domain.Model
{
public class InnerServiceClusterSettingsSharedPersistenceProperties : AbstractRepositoryObject
{
 /// <summary>
 /// Public field. When true, the setters reject changes and the parent link comes from the cache.
 /// </summary>
 public bool Immutable;
 /// <summary>
 /// Only the frozen parent getter reads this cache, so it must be set before that getter runs on a
 /// frozen instance.
 /// </summary>
 public ICachedEntity _cache;
 public System.Guid _id;
 public System.DateTime _createdDate;
 public System.DateTime _modifiedDate;
 public string _modifiedByUserName;
 public string _rootFolder;
 public string _appFolder;
 public string _staticContentRootFolder;
 public string _connector32RootFolder;
 public string _connector64RootFolder;
 public string _archivedLogsRootFolder;
 public string _databaseHost;
 /// <summary>
 /// Both port fields are left at int default 0 by the constructor, and no range is enforced on set.
 /// </summary>
 public int _databasePort;
 public int _sSLPort;
 /// <summary>
 /// Stored as a plain int with no range check. The constructor sets it to 10.
 /// </summary>
 public int _failoverTimeout;
 public ServiceClusterSettings _ServiceClusterSettings;
 /// <summary>
 /// Key for the frozen parent lookup. It can change through ServiceClusterSettingsIdSetId even when
 /// frozen.
 /// </summary>
 public System.Guid ServiceClusterSettingsId;
 #region Properties
 public override System.Guid ID
 {
   get
   {
     return _id;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "id");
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "createdDate");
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "modifiedDate");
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "modifiedByUserName");
     _modifiedByUserName = value;
   }
 }
 /// <summary>
 /// Like every folder property here, this stores whatever string it is given without checking it.
 /// </summary>
 public virtual string RootFolder
 {
   get
   {
     return _rootFolder;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "rootFolder");
     _rootFolder = value;
   }
 }
 public virtual string AppFolder
 {
   get
   {
     return _appFolder;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "appFolder");
     _appFolder = value;
   }
 }
 public virtual string StaticContentRootFolder
 {
   get
   {
     return _staticContentRootFolder;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "staticContentRootFolder");
     _staticContentRootFolder = value;
   }
 }
 public virtual string Connector32RootFolder
 {
   get
   {
     return _connector32RootFolder;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "connector32RootFolder");
     _connector32RootFolder = value;
   }
 }
 public virtual string Connector64RootFolder
 {
   get
   {
     return _connector64RootFolder;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "connector64RootFolder");
     _connector64RootFolder = value;
   }
 }
 public virtual string ArchivedLogsRootFolder
 {
   get
   {
     return _archivedLogsRootFolder;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "archivedLogsRootFolder");
     _archivedLogsRootFolder = value;
   }
 }
 public virtual string DatabaseHost
 {
   get
   {
     return _databaseHost;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "databaseHost");
     _databaseHost = value;
   }
 }
 /// <summary>
 /// Accepts any int, including zero or negative values, since the setter checks only Immutable.
 /// </summary>
 public virtual int DatabasePort
 {
   get
   {
     return _databasePort;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "databasePort");
     _databasePort = value;
   }
 }
 public virtual int SSLPort
 {
   get
   {
     return _sSLPort;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "sSLPort");
     _sSLPort = value;
   }
 }
 public virtual int FailoverTimeout
 {
   get
   {
     return _failoverTimeout;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "failoverTimeout");
     _failoverTimeout = value;
   }
 }
 /// <summary>
 /// DataAnnotations validation of this required link goes through the getter, so a frozen instance
 /// is checked against the cached parent.
 /// </summary>
 [Required]
 public virtual ServiceClusterSettings ServiceClusterSettings
 {
   // A null cache result or a missing id simply returns whatever the cache gives back.
   get
   {
     if (Immutable)
     {
       return _cache.Get<ServiceClusterSettings>(ServiceClusterSettingsId);
     }
     return _ServiceClusterSettings;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsSharedPersistenceProperties", "ServiceClusterSettings");
     _ServiceClusterSettings = value;
   }
 }
 /// <summary>
 /// Assigns only on change, which for a Guid gives the same result as assigning directly, and never
 /// checks Immutable.
 /// </summary>
 public void ServiceClusterSettingsIdSetId(System.Guid id)
 {
   if (ServiceClusterSettingsId != id)
   {
     ServiceClusterSettingsId = id;
   }
 }
 #endregion
 #region Constructors and converters
 /// <summary>
 /// Starts every string as an empty string, so reads never return null until a setter stores null.
 /// FailoverTimeout defaults to 10 and the ports to 0.
 /// </summary>
 public InnerServiceClusterSettingsSharedPersistenceProperties()
 {
   _id = default(System.Guid);
   _createdDate = DateTimeUtilities.SQLMinValue;
   _modifiedDate = DateTimeUtilities.SQLMinValue;
   _modifiedByUserName = "";
   _rootFolder = "";
   _appFolder = "";
   _staticContentRootFolder = "";
   _connector32RootFolder = "";
   _connector64RootFolder = "";
   _archivedLogsRootFolder = "";
   _databaseHost = "";
   _failoverTimeout = 10;
 }
 /// <summary>
 /// Returns this when already mutable, so the caller then edits the original. Otherwise every
 /// scalar is copied through its getter into a new instance, whose setters accept the values
 /// because its Immutable is still false. The parent is reused as is, and Immutable is stated false
 /// at the end.
 /// </summary>
 public InnerServiceClusterSettingsSharedPersistenceProperties ToMutable()
 {
   if (!Immutable) return this;
   return new InnerServiceClusterSettingsSharedPersistenceProperties
   {
     _cache = _cache,
     ID = ID,
     CreatedDate = CreatedDate,
     ModifiedDate = ModifiedDate,
     ModifiedByUserName = ModifiedByUserName,
     RootFolder = RootFolder,
     AppFolder = AppFolder,
     StaticContentRootFolder = StaticContentRootFolder,
     Connector32RootFolder = Connector32RootFolder,
     Connector64RootFolder = Connector64RootFolder,
     ArchivedLogsRootFolder = ArchivedLogsRootFolder,
     DatabaseHost = DatabaseHost,
     DatabasePort = DatabasePort,
     SSLPort = SSLPort,
     FailoverTimeout = FailoverTimeout,
     ServiceClusterSettings = this.ServiceClusterSettings,
     Immutable = false
   };
 }
 #endregion
 #region Reference Get functions
 
 /// <summary>
 /// Gives Guid.Empty for any name passed in.
 /// </summary>
 public override System.Guid GetRelatedObjectID(string propertyName)
 {
   return System.Guid.Empty;
 }
 
 #endregion
 #region Related Entities for Security
 /// <summary>
 /// Returns a new empty list each time, so no related entities are reported.
 /// </summary>
 public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
 {
   return new List<Tuple<Type,Guid>>();
 }
 #endregion
}
}
