/*
 * Holds the database credentials that belong to one ServiceClusterSettings: a user name and a
 * password stored only in encrypted form. PasswordString is the stored form, and Password passes
 * through EncryptionHelper, decrypting on read and encrypting on write. As with the other entities
 * here, the Immutable flag makes every setter throw. On a frozen instance the parent link also
 * comes from _cache by ServiceClusterSettingsId. ToMutable copies the values into an editable
 * instance.
 */
using System;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Repository.Domain.Model
{
public class InnerServiceClusterSettingsDbCredentials : AbstractRepositoryObject
{
 public bool Immutable;
 public ICachedEntity _cache;
 public System.Guid _id;
 public System.DateTime _createdDate;
 public System.DateTime _modifiedDate;
 public string _modifiedByUserName;
 public string _userName;
 /// <summary>
 /// Holds the encrypted text. It is private, unlike the other backing fields, so it is reached only
 /// through PasswordString and Password.
 /// </summary>
 string _password;
 public ServiceClusterSettings _ServiceClusterSettings;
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsDbCredentials", "id");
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsDbCredentials", "createdDate");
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsDbCredentials", "modifiedDate");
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsDbCredentials", "modifiedByUserName");
     _modifiedByUserName = value;
   }
 }
 public virtual string UserName
 {
   get
   {
     return _userName;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsDbCredentials", "userName");
     _userName = value;
   }
 }
 /// <summary>
 /// Stores and returns the encrypted form unchanged. Its setter carries the Immutable check that
 /// Password relies on.
 /// </summary>
 public string PasswordString
 {
   get
   {
     return _password;
   }
   set
   {
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsDbCredentials", "password");
     _password = value;
   }
 }
 #endregion
 #region EncryptedProperties
 /// <summary>
 /// Writing goes through PasswordString, so assigning Password on a frozen instance throws too.
 /// </summary>
 public virtual string Password
 {
   get => global::Repository.Domain.Util.EncryptionHelper.Decrypt(PasswordString);
   set => PasswordString = global::Repository.Domain.Util.EncryptionHelper.Encrypt(value);
 }
 #endregion
 #region SerializationMethods
 /// <summary>
 /// Serializers that honour the ShouldSerialize pattern skip Password. Only the encrypted
 /// PasswordString is written out.
 /// </summary>
 public bool ShouldSerializePassword()
 {
   return false;
 }
 #endregion
 /// <summary>
 /// On a frozen instance, DataAnnotations validation sees the settings that the cache resolves.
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
     if (Immutable) throw InMemorySetException("ServiceClusterSettingsDbCredentials", "ServiceClusterSettings");
     _ServiceClusterSettings = value;
   }
 }
 /// <summary>
 /// Changes the parent id even on a frozen instance.
 /// </summary>
 public void ServiceClusterSettingsIdSetId(System.Guid id)
 {
   if (ServiceClusterSettingsId != id)
   {
     ServiceClusterSettingsId = id;
   }
 }
 #region Constructors and converters
 /// <summary>
 /// Sets UserName to an empty string but leaves the password field null.
 /// </summary>
 public InnerServiceClusterSettingsDbCredentials()
 {
   _id = default(System.Guid);
   _createdDate = DateTimeUtilities.SQLMinValue;
   _modifiedDate = DateTimeUtilities.SQLMinValue;
   _modifiedByUserName = "";
   _userName = "";
 }
 /// <summary>
 /// Returns this when already mutable. Otherwise the initializer decrypts Password from this
 /// instance and encrypts it again into the copy's PasswordString, then reuses the parent reference
 /// as is.
 /// </summary>
 public InnerServiceClusterSettingsDbCredentials ToMutable()
 {
   if (!Immutable) return this;
   return new InnerServiceClusterSettingsDbCredentials
   {
     _cache = _cache,
     ID = ID,
     CreatedDate = CreatedDate,
     ModifiedDate = ModifiedDate,
     ModifiedByUserName = ModifiedByUserName,
     UserName = UserName,
     Password = Password,
     ServiceClusterSettings = this.ServiceClusterSettings,
     Immutable = false
   };
 }
 #endregion
 #region Reference Get functions
 
 /// <summary>
 /// Returns Guid.Empty for any property name.
 /// </summary>
 public override System.Guid GetRelatedObjectID(string propertyName)
 {
   return System.Guid.Empty;
 }
 
 #endregion
 #region Related Entities for Security
 /// <summary>
 /// Always a new empty list.
 /// </summary>
 public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
 {
   return new List<Tuple<Type,Guid>>();
 }
 #endregion
}
}
