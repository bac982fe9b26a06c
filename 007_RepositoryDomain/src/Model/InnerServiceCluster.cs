/*
 * Holds one service cluster record (audit fields, a name, a settings reference and a list of
 * server node configurations) in one of two modes chosen by the Immutable flag. While mutable,
 * every property reads and writes its own backing field. Once Immutable is true, every setter
 * throws the exception built by InMemorySetException. The Settings and ServerNodeConfigurations
 * getters then ignore their object fields and look objects up in _cache by SettingsId and
 * ServerNodeConfigurationsIds. ToMutable turns a frozen instance back into an editable one.
 */
using System;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Repository.Domain.Model
{
public class InnerServiceCluster : AbstractRepositoryRootObject
{
 /// <summary>
 /// Switches all properties between field access and read-only, cache-backed access. It is a public
 /// field, so it is set directly.
 /// </summary>
 public bool Immutable;
 /// <summary>
 /// Read only by the frozen reference getters. It is never created here, so it must be assigned
 /// before those getters run on a frozen instance.
 /// </summary>
 public ICachedEntity _cache;
 public System.Guid _id;
 public System.DateTime _createdDate;
 public System.DateTime _modifiedDate;
 public string _modifiedByUserName;
 public string _name;
 public System.Guid SettingsId;
 public ServiceClusterSettings _settings;
 public List<ServerNodeConfiguration> _ServerNodeConfigurations;
 /// <summary>
 /// The frozen getter resolves these ids. The list object is also the lock for that getter and for
 /// the add and delete helpers, so it must be non-null before any of them is called.
 /// </summary>
 public System.Collections.Generic.IList<System.Guid> ServerNodeConfigurationsIds;
 #region Properties
 public override System.Guid ID
 {
   get
   {
     return _id;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceCluster", "id");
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
     if (Immutable) throw InMemorySetException("ServiceCluster", "createdDate");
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
     if (Immutable) throw InMemorySetException("ServiceCluster", "modifiedDate");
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
     if (Immutable) throw InMemorySetException("ServiceCluster", "modifiedByUserName");
     _modifiedByUserName = value;
   }
 }
 public virtual string Name
 {
   get
   {
     return _name;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceCluster", "name");
     _name = value;
   }
 }
 /// <summary>
 /// Does not check Immutable, so on a frozen instance this changes what the Settings getter
 /// resolves.
 /// </summary>
 public void SettingsIdSetId(System.Guid id)
 {
   if (SettingsId != id)
   {
     SettingsId = id;
   }
 }
 public virtual ServiceClusterSettings Settings
 {
   get
   {
     if (Immutable)
     {
       return _cache.Get<ServiceClusterSettings>(SettingsId);
     }
     return _settings;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceCluster", "settings");
     _settings = value;
   }
 }
 public virtual List<ServerNodeConfiguration> ServerNodeConfigurations
 {
   get
   {
     List<ServerNodeConfiguration> p;
     if (Immutable)
     {
       // Holds the same lock as the add and delete helpers, so the cache never reads the id list
       // while it is being changed.
       lock (ServerNodeConfigurationsIds)
       {
         p = _cache.Get<ServerNodeConfiguration>(ServerNodeConfigurationsIds);
       }
     }
     else
     {
       return _ServerNodeConfigurations;
     }
     return p;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceCluster", "ServerNodeConfigurations");
     _ServerNodeConfigurations = value;
   }
 }
 /// <summary>
 /// Adding an id that is already present leaves a single entry, so the list holds no duplicates.
 /// </summary>
 public void ServerNodeConfigurationsIdsAddId(System.Guid id)
 {
   lock (ServerNodeConfigurationsIds)
   {
     if (!ServerNodeConfigurationsIds.Contains(id))
     {
       ServerNodeConfigurationsIds.Add(id);
     }
   }
 }
 /// <summary>
 /// Deleting an id that is absent does nothing.
 /// </summary>
 public void ServerNodeConfigurationsIdsDeleteId(System.Guid id)
 {
   lock (ServerNodeConfigurationsIds)
   {
     if (ServerNodeConfigurationsIds.Contains(id))
     {
       ServerNodeConfigurationsIds.Remove(id);
     }
   }
 }
 #endregion
 #region Constructors and converters
 public InnerServiceCluster()
 {
   _id = default(System.Guid);
   _createdDate = DateTimeUtilities.SQLMinValue;
   _modifiedDate = DateTimeUtilities.SQLMinValue;
   _modifiedByUserName = "";
   _name = "";
 }
 /// <summary>
 /// Returns this unchanged when already mutable, so later edits then reach the caller's object.
 /// Otherwise it copies values through the frozen getters into a new editable instance. Settings is
 /// converted only when SettingsId is non-empty, and the cache's node list is reused as is.
 /// </summary>
 public InnerServiceCluster ToMutable()
 {
   if (!Immutable) return this;
   var mutable = new InnerServiceCluster();
   mutable._cache = _cache;
   mutable.ID = ID;
   mutable.CreatedDate = CreatedDate;
   mutable.ModifiedDate = ModifiedDate;
   mutable.ModifiedByUserName = ModifiedByUserName;
   mutable.Name = Name;
   if (SettingsId != System.Guid.Empty) mutable.Settings = Settings?.ToMutable();
   mutable.ServerNodeConfigurations = ServerNodeConfigurations;
   mutable.Privileges = Privileges;
   mutable.Immutable = false;
   return mutable;
 }
 #endregion
 #region Reference Get functions
 
 /// <summary>
 /// Gives Guid.Empty for every property name.
 /// </summary>
 public override System.Guid GetRelatedObjectID(string propertyName)
 {
   return System.Guid.Empty;
 }
 
 #endregion
 #region Related Entities for Security
 /// <summary>
 /// A new empty list on each call: no related entities are reported.
 /// </summary>
 public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
 {
   return new List<Tuple<Type,Guid>>();
 }
 #endregion
}
}
