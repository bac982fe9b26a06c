/*
 * Holds the encryption options of one ServiceClusterSettings: two flags, EnableEncryptQvf and
 * EnableEncryptQvd, and a key thumbprint string. The Immutable flag splits it into two modes.
 * Mutable instances read and write plain fields. Frozen instances make every setter throw through
 * InMemorySetException and read the parent settings from _cache by ServiceClusterSettingsId.
 * ToMutable produces an editable copy whose parent reference is the one the frozen getter returns.
 */
using System;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Repository.Domain.Model
{
public class InnerServiceClusterSettingsEncryption : AbstractRepositoryObject
{
 /// <summary>
 /// Once true, every setter throws, and ServiceClusterSettings comes from the cache instead of
 /// _ServiceClusterSettings.
 /// </summary>
 public bool Immutable;
 /// <summary>
 /// Needed only for the frozen parent lookup, and never assigned here.
 /// </summary>
 public ICachedEntity _cache;
 public System.Guid _id;
 public System.DateTime _createdDate;
 public System.DateTime _modifiedDate;
 public string _modifiedByUserName;
 public bool _enableEncryptQvf;
 public bool _enableEncryptQvd;
 public string _encryptionKeyThumbprint;
 public ServiceClusterSettings _ServiceClusterSettings;
 /// <summary>
 /// Read only by the frozen parent getter. ServiceClusterSettingsIdSetId changes it without an
 /// Immutable check.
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsEncryption", "id");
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsEncryption", "createdDate");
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsEncryption", "modifiedDate");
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsEncryption", "modifiedByUserName");
     _modifiedByUserName = value;
   }
 }
 public virtual bool EnableEncryptQvf
 {
   get
   {
     return _enableEncryptQvf;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsEncryption", "enableEncryptQvf");
     _enableEncryptQvf = value;
   }
 }
 public virtual bool EnableEncryptQvd
 {
   get
   {
     return _enableEncryptQvd;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsEncryption", "enableEncryptQvd");
     _enableEncryptQvd = value;
   }
 }
 /// <summary>
 /// The constructor starts this as an empty string rather than null.
 /// </summary>
 public virtual string EncryptionKeyThumbprint
 {
   get
   {
     return _encryptionKeyThumbprint;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsEncryption", "encryptionKeyThumbprint");
     _encryptionKeyThumbprint = value;
   }
 }
 /// <summary>
 /// DataAnnotations validation marks this link as required. It reads the cached value when frozen
 /// and the field when mutable.
 /// </summary>
 [Required]
 public virtual ServiceClusterSettings ServiceClusterSettings
 {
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsEncryption", "ServiceClusterSettings");
     _ServiceClusterSettings = value;
   }
 }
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
 /// Both flags start false, matching bool defaults.
 /// </summary>
 public InnerServiceClusterSettingsEncryption()
 {
   _id = default(System.Guid);
   _createdDate = DateTimeUtilities.SQLMinValue;
   _modifiedDate = DateTimeUtilities.SQLMinValue;
   _modifiedByUserName = "";
   _encryptionKeyThumbprint = "";
 }
 /// <summary>
 /// Returns this when already mutable, so edits then reach the same object. Otherwise the object
 /// initializer runs each setter on a new, not-yet-frozen instance, then sets Immutable false
 /// explicitly.
 /// </summary>
 public InnerServiceClusterSettingsEncryption ToMutable()
 {
   if (!Immutable) return this;
   return new InnerServiceClusterSettingsEncryption
   {
     _cache = _cache,
     ID = ID,
     CreatedDate = CreatedDate,
     ModifiedDate = ModifiedDate,
     ModifiedByUserName = ModifiedByUserName,
     EnableEncryptQvf = EnableEncryptQvf,
     EnableEncryptQvd = EnableEncryptQvd,
     EncryptionKeyThumbprint = EncryptionKeyThumbprint,
     ServiceClusterSettings = this.ServiceClusterSettings,
     Immutable = false
   };
 }
 #endregion
 #region Reference Get functions
 
 /// <summary>
 /// Every property name maps to Guid.Empty.
 /// </summary>
 public override System.Guid GetRelatedObjectID(string propertyName)
 {
   return System.Guid.Empty;
 }
 
 #endregion
 #region Related Entities for Security
 /// <summary>
 /// A fresh empty list per call, so no entities are listed for security checks.
 /// </summary>
 public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
 {
   return new List<Tuple<Type,Guid>>();
 }
 #endregion
}
}
