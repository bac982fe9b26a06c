/*
 * Holds one user directory setting, which is a named, categorised value with an optional secret
 * part and an owning UserDirectory. Like the other inner model types, it is editable while
 * Immutable is false. Once Immutable is true it is read-only, and the owner is resolved through
 * _cache by UserDirectoryId. The secret is stored only in the form held in _secretValue.
 * SecretValue passes it through EncryptionHelper.Encrypt on write and EncryptionHelper.Decrypt on
 * every read. SecretValue is marked not to serialize, leaving SecretValueString as the property
 * that carries the secret.
 */
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Attributes;
using Repository.Domain.Util;

namespace Repository.Domain.Model
{
    public class InnerUserDirectorySettings : AbstractRepositoryObject
    {

        public bool Immutable = false;
        
        /// <summary>
        /// Must be set before UserDirectory is read on an immutable instance.
        /// </summary>
        public ICachedEntity _cache = null;
        
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _name;
        public string _category;
        public UserDirectorySettingTypeEnum _userDirectorySettingType;
        public bool _secret;
        public string _value;
        /// <summary>
        /// Private and reached only through SecretValueString, whose guarded setter is the only way
        /// in; the constructor leaves it null.
        /// </summary>
        private string _secretValue;
        public UserDirectory _UserDirectory;
        /// <summary>
        /// Used only in immutable mode; while the object is mutable, UserDirectory returns
        /// _UserDirectory and ignores this id.
        /// </summary>
        public Guid UserDirectoryId;
        
        public override Guid ID
        {
            get 
            { 
                return _id;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectorySettings", "id");
                }
                _id = value;
            }
        }

        public override DateTime CreatedDate
        {
            get 
            { 
                return _createdDate;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectorySettings", "createdDate");
                }
                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate
        {
            get 
            { 
                return _modifiedDate;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectorySettings", "modifiedDate");
                }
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
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectorySettings", "modifiedByUserName");
                }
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
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectorySettings", "name");
                }
                _name = value;
            }
        }

        public virtual string Category
        {
            get 
            { 
                return _category;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectorySettings", "category");
                }
                _category = value;
            }
        }

        public virtual UserDirectorySettingTypeEnum UserDirectorySettingType
        {
            get 
            { 
                return _userDirectorySettingType;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectorySettings", "userDirectorySettingType");
                }
                _userDirectorySettingType = value;
            }
        }

        public virtual bool Secret
        {
            get 
            { 
                return _secret;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectorySettings", "secret");
                }
                _secret = value;
            }
        }

        public virtual string Value
        {
            get 
            { 
                return _value;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectorySettings", "value");
                }
                _value = value;
            }
        }

        /// <summary>
        /// Reads and writes the stored form directly with no conversion, and it is the property
        /// that the SecretValue setter writes to.
        /// </summary>
        public string SecretValueString
        {
            get 
            { 
                return _secretValue;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectorySettings", "secretValue");
                }
                _secretValue = value;
            }
        }

        public virtual string SecretValue
        {
            get 
            { 
                // Runs EncryptionHelper.Decrypt on every read; nothing is cached, so repeated
                // reads repeat the work.
                return EncryptionHelper.Decrypt(SecretValueString);
            }
            set 
            {
                // Writes through SecretValueString, so this setter also throws on an immutable
                // instance.
                SecretValueString = EncryptionHelper.Encrypt(value);
            }
        }
        /// <summary>
        /// Returning false under the ShouldSerialize{Property} naming pattern tells serializers
        /// that honour it, such as XmlSerializer, to skip SecretValue, so the decrypted value is
        /// not written out.
        /// </summary>
        public bool ShouldSerializeSecretValue()
        {
            return false;
        }
        public virtual UserDirectory UserDirectory
        {
            get 
            { 
                if(Immutable)
                {
                    // Looked up by id on every read rather than stored.
                    return _cache.Get<UserDirectory>(UserDirectoryId);
                }
                else
                {
                    return _UserDirectory;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectorySettings", "UserDirectory");
                }
                _UserDirectory = value;
            }
        }

        public void UserDirectoryIdSetId(Guid id)
        {
            // Assigning only when the value differs has the same outcome as always assigning.
            // _UserDirectory is not touched, so in mutable mode the id and the object can point at
            // different directories.
            if(UserDirectoryId != id)
            {
                UserDirectoryId = id;
            }
        }

        public InnerUserDirectorySettings()
        {
            _id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _name = "";
            _category = "";
            // The defaults are setting type String, not secret, and an empty name, category and
            // value; _secretValue stays null.
            _userDirectorySettingType = UserDirectorySettingTypeEnum.String;
            _secret = false;
            _value = "";
        }

        public InnerUserDirectorySettings ToMutable()
        {
            if (!Immutable)
            {
                return this;
            }
            // Initializer order matters. Each guarded setter runs while ret's Immutable is still
            // the default false, and Immutable = false comes last; setting it to true earlier
            // would make the later assignments throw. SecretValue is decrypted from this instance
            // and re-encrypted into ret. UserDirectory is copied as the object the getter returns,
            // not through ToMutable, and UserDirectoryId is not copied.
            InnerUserDirectorySettings ret = new InnerUserDirectorySettings()
            {
                _cache=_cache,
                ID=ID,
                CreatedDate=CreatedDate,
                ModifiedDate=ModifiedDate,
                ModifiedByUserName=ModifiedByUserName,
                Name=Name,
                Category=Category,
                UserDirectorySettingType=UserDirectorySettingType,
                Secret=Secret,
                Value=Value,
                SecretValue=SecretValue,
                UserDirectory=UserDirectory,
                Immutable = false
            };
            return ret;
        }

        /// <summary>
        /// Returns Guid.Empty whatever propertyName is.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

    }
}
