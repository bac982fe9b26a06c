/*
 * Holds one data connection (name, connection string, type, engine object id, user name, password,
 * log-on and architecture settings) with its owner, custom property values and tags, and switches
 * behaviour on the Immutable flag. While mutable, each property reads and writes its own field.
 * Once immutable, setters throw the exception from InMemorySetException, and Owner,
 * CustomProperties and Tags are fetched from _cache by stored ids. Password passes through
 * EncryptionHelper on every read and write. ToMutable builds an editable copy, converting the
 * owner, custom properties and tags with their own ToMutable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;

namespace Repository.Domain.Model
{    
    /// <summary>
    /// Same KnownType list as the custom property classes, naming the types DataContractSerializer
    /// may meet in place of a declared type.
    /// </summary>
    [KnownType(typeof(AppContentQuota))]
    [KnownType(typeof(Extension))]
    [KnownType(typeof(User))]
    [KnownType(typeof(WebExtensionLibrary))]
    [KnownType(typeof(ServerNodeConfiguration))]
    [KnownType(typeof(Stream))]
    [KnownType(typeof(AnalyticConnection))]
    [KnownType(typeof(App))]
    [KnownType(typeof(AppObject))]
    [KnownType(typeof(SchedulerService))]
    [KnownType(typeof(UserSyncTask))]
    [KnownType(typeof(ReloadTask))]
    [KnownType(typeof(ExternalProgramTask))]
    [KnownType(typeof(DataConnection))]
    [KnownType(typeof(Widget))]
    [KnownType(typeof(Tag))]
    [KnownType(typeof(SystemRule))]
    [KnownType(typeof(ContentLibrary))]
    [KnownType(typeof(CustomPropertyDefinition))]
    [KnownType(typeof(CustomPropertyValue))]
    [KnownType(typeof(EngineService))]
    [KnownType(typeof(License))]
    [KnownType(typeof(PrintingService))]
    [KnownType(typeof(ProxyService))]
    [KnownType(typeof(RepositoryService))]
    [KnownType(typeof(SharedContent))]
    [KnownType(typeof(StaticContentReference))]
    [KnownType(typeof(SystemNotification))]
    [KnownType(typeof(VirtualProxyConfig))]
    public class InnerDataConnection : AbstractRepositoryRootObject    
    {
        
        /// <summary>
        /// Selects the mode for every accessor: false means plain fields, true means setters throw
        /// and Owner, CustomProperties and Tags come from _cache.
        /// </summary>
        public bool Immutable;
        
        public ICachedEntity _cache;
        
        public Guid _id;
        
        public DateTime _createdDate;
        
        public DateTime _modifiedDate;
        
        public String _modifiedByUserName;
        
        /// <summary>
        /// Ids resolved through _cache by the immutable CustomProperties getter; the list is also
        /// the lock object for that read and the add and delete helpers. It must be assigned before
        /// any of these run, because locking null throws ArgumentNullException; the constructor
        /// does not set it.
        /// </summary>
        public IList<Guid> CustomPropertiesIds;
        
        /// <summary>
        /// Created empty by the constructor, so a mutable instance never returns null from
        /// CustomProperties and ToMutable can add to the copy's list.
        /// </summary>
        public List<CustomPropertyValue> _customProperties;
        
        /// <summary>
        /// Id that the immutable Owner getter looks up; ToMutable copies the owner only when this
        /// is not Guid.Empty.
        /// </summary>
        public Guid OwnerId;
        
        public User _owner;
        
        public String _name;
        
        public String _connectionstring;
        
        public String _type;
        
        public String _engineObjectId;
        
        public String _username;
        
        /// <summary>
        /// Private: holds the output of EncryptionHelper.Encrypt when written through Password, or
        /// the exact string given to PasswordString.
        /// </summary>
        private String _password;
        
        public LogOnEnum _logOn;
        
        public ArchitectureEnum _architecture;
        
        /// <summary>
        /// Plays the same role for tags that CustomPropertiesIds plays for custom property values,
        /// including serving as the lock object.
        /// </summary>
        public IList<Guid> TagsIds;
        
        public List<Tag> _tags;
        
        
        /// <summary>
        /// id
        /// </summary>
        [IgnoreDataMember()]
        public override Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "id");           
                }
                this._id = value;
            }
        }
        
        /// <summary>
        /// createdDate
        /// </summary>
        [IgnoreDataMember()]
        public override DateTime CreatedDate
        {
            get
            {
                return this._createdDate;
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "createdDate");           
                }
                this._createdDate = value;
            }
        } 
              
        /// <summary>
        /// modifiedDate
        /// </summary>
        [IgnoreDataMember()]
        public override DateTime ModifiedDate
        {
            get
            {
                return this._modifiedDate;
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "modifiedDate");           
                }
                this._modifiedDate = value;
            }
        } 
              
        /// <summary>
        /// modifiedByUserName
        /// </summary>
        [ReadOnly(true)]
        [IgnoreDataMember()]
        public override String ModifiedByUserName
        {
            get
            {
                return this._modifiedByUserName;
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "modifiedByUserName");           
                }
                this._modifiedByUserName = value;
            }
        } 
              
        public void CustomPropertiesIdsAddId(Guid id)
        {
            // Adds the id only if it is absent, so the list holds no duplicates; the check and the
            // add share one lock.
            lock (this.CustomPropertiesIds)
            {
                if (!this.CustomPropertiesIds.Contains(id))
                {
                    this.CustomPropertiesIds.Add(id);   
                }
            }
        }
        
        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            lock (this.CustomPropertiesIds)
            {
                // An id that is not in the list leaves the list unchanged; removal runs under the
                // same lock as the immutable read.
                if (this.CustomPropertiesIds.Contains(id))
                {
                    this.CustomPropertiesIds.Remove(id);
                }
            }
        }
        
        /// <summary>
        /// customProperties
        /// </summary>
        [ReadOnly(true)]
        [DataMember(Order=0)]
        [IgnoreDataMember()]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get
            {
                List<CustomPropertyValue> entities;
                if (this.Immutable)
                {             
                    lock (this.CustomPropertiesIds)
                    {
                        
                        
                        // The lock keeps this lookup from overlapping the add and delete helpers
                        // on the same instance; each read queries _cache again.
                        entities = this._cache.Get<CustomPropertyValue>(this.CustomPropertiesIds);
                    }
                    return entities;           
                }
                else
                {
                    // In mutable mode the stored list itself is returned, so items added to it
                    // belong to this instance.
                    return this._customProperties;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "customProperties");           
                }
                this._customProperties = value;
            }
        }
        
        /// <summary>
        /// ownerId
        /// </summary>
        public void OwnerIdSetId(Guid id)
        {
            // Writes only the Guid; _owner is unchanged, so in mutable mode Owner still returns
            // the previously assigned user.
            if (this.OwnerId != id)
            {
                this.OwnerId = id;
            }
        }
        
        /// <summary>
        /// owner
        /// </summary>
        [DataMember(Order=1)]
        [IgnoreDataMember()]
        public virtual User Owner
        {
            get
            {
                if (this.Immutable)
                {
                    // An immutable instance fetches its owner from _cache by OwnerId on each read.
                    return this._cache.Get<User>(this.OwnerId);
                }
                else
                {
                    return this._owner;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "owner");           
                }
                // A mutable write changes only _owner, not OwnerId, so the object and the id can
                // name different users until both are set.
                this._owner = value;
            }
        }
        
        
        /// <summary>
        /// name
        /// </summary>
        [MaxLengthAttribute(256)]
        [DataMember(Name="name", Order=2)]
        [IgnoreDataMember()]
        public virtual String Name
        {
            get
            {
                if (this.Immutable)
                {                    
                    return this._name;           
                }
                else
                {
                    return this._name;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "name");           
                }
                // The setter stores any value as given; the 256-character limit lives only in the
                // MaxLength attribute above.
                this._name = value;
            }
        }
        
        
        /// <summary>
        /// connectionstring
        /// </summary>
        [MaxLengthAttribute(4096)]
        [DataMember(Name="connectionstring", Order=3)]
        [IgnoreDataMember()]
        public virtual String Connectionstring
        {
            get
            {
                if (this.Immutable)
                {                    
                    return this._connectionstring;           
                }
                else
                {
                    return this._connectionstring;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "connectionstring");           
                }
                this._connectionstring = value;
            }
        }
        
        
        /// <summary>
        /// type
        /// </summary>
        [MaxLengthAttribute(64)]
        [DataMember(Name="type", Order=4)]
        [IgnoreDataMember()]
        public virtual String Type
        {
            get
            {
                if (this.Immutable)
                {                    
                    return this._type;           
                }
                else
                {
                    return this._type;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "type");           
                }
                this._type = value;
            }
        }
        
        
        /// <summary>
        /// engineObjectId
        /// </summary>
        [MaxLengthAttribute(64)]
        [DataMember(Name="engineObjectId", Order=5)]
        [IgnoreDataMember()]
        public virtual String EngineObjectId
        {
            get
            {
                if (this.Immutable)
                {                    
                    return this._engineObjectId;           
                }
                else
                {
                    return this._engineObjectId;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "engineObjectId");           
                }
                this._engineObjectId = value;
            }
        }
        
        
        /// <summary>
        /// username
        /// </summary>
        [MaxLengthAttribute(64)]
        [DataMember(Name="username", Order=6)]
        [IgnoreDataMember()]
        public virtual String Username
        {
            get
            {
                if (this.Immutable)
                {                    
                    return this._username;           
                }
                else
                {
                    return this._username;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "username");           
                }
                this._username = value;
            }
        }
        /// <summary>
        /// Reads and writes the stored string with no EncryptionHelper call, so it exposes the
        /// password exactly as held. A plain value given here will later be passed to Decrypt by
        /// the Password getter.
        /// </summary>
        public String PasswordString
        {
            get
            {
                if (this.Immutable)
                {                    
                    return this._password;           
                }
                else
                {
                    return this._password;
                }
            }            
            set            
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "password");           
                }
                this._password = value;
            }            
        }
        
        
        /// <summary>
        /// password
        /// </summary>
        [IgnoreDataMember(), NotMapped()]
        public virtual String Password
        {
            get
            {
                if (this.Immutable)
                {                    
                    // Each read decrypts the stored string again. The constructor does not set
                    // _password, so on a new instance this passes null to Decrypt.
                    return EncryptionHelper.Decrypt(this._password);           
                }
                else
                {
                    return EncryptionHelper.Decrypt(this._password);
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "password");           
                }
                // Only the result of Encrypt is stored; the plain value is not kept anywhere on
                // the instance.
                this._password =  EncryptionHelper.Encrypt(value);
            }
        }
        
        public bool ShouldSerializePassword()
        {
            // Json.NET calls a ShouldSerialize method named after a property to decide whether to
            // write that property. This one returns true only when the IncludeMasked bit is set in
            // SerializationContext; with only other bits set, the AND gives 0 and it returns
            // false.
            return (this.SerializationContext & Garvovex.Sense.Common.Serialization.SerializationContextFlags.IncludeMasked) != 0;
        }
        
        
        /// <summary>
        /// logOn
        /// </summary>
        [DataMember(Order=8)]
        [IgnoreDataMember()]
        public virtual LogOnEnum LogOn
        {
            // Enum value kept as is in both modes; new instances start at the enum's default of
            // zero, since the constructor does not set it.
            get
            {
                if (this.Immutable)
                {                    
                    return this._logOn;           
                }
                else
                {
                    return this._logOn;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "logOn");           
                }
                this._logOn = value;
            }
        }
        
        
        /// <summary>
        /// architecture
        /// </summary>
        [DataMember(Order=9)]
        [IgnoreDataMember()]
        public virtual ArchitectureEnum Architecture
        {
            // Like LogOn, this starts at the enum's zero value because the constructor leaves it
            // unset.
            get
            {
                if (this.Immutable)
                {                    
                    return this._architecture;           
                }
                else
                {
                    return this._architecture;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "architecture");           
                }
                this._architecture = value;
            }
        }
        
        public void TagsIdsAddId(Guid id)
        {
            // Adds the tag id only if it is absent, under the same lock that the immutable Tags
            // read takes.
            lock (this.TagsIds)
            {
                if (!this.TagsIds.Contains(id))
                {
                    this.TagsIds.Add(id);   
                }
            }
        }
        
        public void TagsIdsDeleteId(Guid id)
        {
            // Removing a tag id that is absent leaves the list as it was.
            lock (this.TagsIds)
            {
                if (this.TagsIds.Contains(id))
                {
                    this.TagsIds.Remove(id);
                }
            }
        }
        
        /// <summary>
        /// tags
        /// </summary>
        [ReadOnly(true)]
        [DataMember(Order=10)]
        [IgnoreDataMember()]
        public virtual List<Tag> Tags
        {
            get
            {
                List<Tag> entities;
                if (this.Immutable)
                {             
                    lock (this.TagsIds)
                    {
                        
                        
                        // Immutable reads build the tag list from _cache by TagsIds on every call,
                        // under the list's lock.
                        entities = this._cache.Get<Tag>(this.TagsIds);
                    }
                    return entities;           
                }
                else
                {
                    // Mutable reads return the list the constructor created, or one that was
                    // assigned later, never a cache result.
                    return this._tags;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("DataConnection", "tags");           
                }
                this._tags = value;
            }
        }
        
        
        public InnerDataConnection()
        {
            // Strings start empty and both object lists start as new empty lists, so mutable reads
            // of CustomProperties and Tags return an empty list rather than null. The owner,
            // password, both id lists and both enums stay at their defaults.
            this._id = default(Guid);
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._customProperties = new List<CustomPropertyValue>();
            this._name = "";
            this._connectionstring = "";
            this._type = "";
            this._engineObjectId = "";
            this._username = "";
            this._tags = new List<Tag>();            
        }

        public InnerDataConnection ToMutable()
        {
            // An instance that is already mutable is returned itself, not copied.
            if (!this.Immutable)
            {
                return this;
            }
            // The new instance is mutable with empty lists from its constructor, which the loops
            // below fill.
            var ret = new InnerDataConnection();
            ret._cache = this._cache;
            ret.ID = ID;
            ret.CreatedDate = CreatedDate;
            ret.ModifiedDate = ModifiedDate;
            ret.ModifiedByUserName = ModifiedByUserName;
            // The source list comes from _cache by CustomPropertiesIds; each item is converted
            // with its own ToMutable before it is added to the copy's list.
            foreach (CustomPropertyValue item in this.CustomProperties)
            {
                ret.CustomProperties.Add(item.ToMutable());
            }            
            // The owner is copied only when an id is set; the null-conditional operator yields
            // null if the cache has no such user.
            if (this.OwnerId != Guid.Empty)
            {
                ret.Owner = this.Owner?.ToMutable();
            }
            ret.Name = Name;
            ret.Connectionstring = Connectionstring;
            ret.Type = Type;
            ret.EngineObjectId = EngineObjectId;
            ret.Username = Username;
            // The password goes through Decrypt and then Encrypt again, rather than the stored
            // string being copied through PasswordString.
            ret.Password = Password;
            ret.LogOn = LogOn;
            ret.Architecture = Architecture;
            // Tags are converted one by one with their own ToMutable, just as the custom
            // properties are above.
            foreach (Tag item in this.Tags)
            {
                ret.Tags.Add(item.ToMutable());
            }            
            ret.Privileges = Privileges;
            // CustomPropertiesIds and TagsIds are not copied; the copy keeps its relations in its
            // object lists and _owner, which mutable reads use.
            ret.Immutable = false;
            return ret;
        }    

        #region IPropertyValues

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Returns Guid.Empty for every property name, so no property of a data connection
            // reports a related object id.
            return Guid.Empty;
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Returns a new empty list on each call, so no entity is reported as security-related
            // to a data connection.
            return new List<Tuple<Type, Guid>>();
        }
        #endregion


    }
}
