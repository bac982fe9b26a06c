/*
 * Defines the DataConnection repository entity, a thin wrapper whose state all lives in a
 * swappable InnerDataConnection. Every setter checks that inner object first and, if it is
 * immutable, replaces it with the mutable form before writing. ToImmutable produces the cached
 * form, which keeps related objects as ID lists instead of object references, and ToMutable turns
 * it back into an editable entity. SyncRelatedCache and CacheChildRelation keep the back-links and
 * child entries of related cached objects in step with this entity. The class also supplies
 * depth-limited copying, value equality, search-index values and a case-insensitive key on Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text;
using Garvovex.RulesEngine;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
    using Garvovex.RulesEngine.Interfaces;

    #region base classes

    #endregion

    #region entities

    #region DataConnection

    /// <summary>
    /// The DataContract and DataMember attributes mean DataContractSerializer writes only members
    /// that carry DataMember, so PasswordString is not part of the contract. The 79L security value
    /// is passed through as it stands.
    /// </summary>
    [DataContract]
    [Resource(Name = "DataConnection", FullName = "DataConnection", Operations = Operations.All)]
    [AllowedSecurityActions(79L)]
    public class DataConnection
    : AbstractRepositoryRootObject, 
    ICopyable<DataConnection>, 
    IValidatable<DataConnection>, 
    ICustomPropertiesObject, Garvovex.RulesEngine.Interfaces.ICustomPropertyResourceObject, IOwnedObject, Garvovex.RulesEngine.Interfaces.IOwnedResourceObject, IKeyedObject<DataConnection>, IRebuildableEntity
    {
        /// <summary>
        /// Holds every property value, including the cached ID lists and the Immutable flag.
        /// Setters and ToMutable can replace it with a different instance, so do not keep a
        /// reference to it across writes.
        /// </summary>
        private InnerDataConnection innerObj;

        /// <summary>
        /// Forwards to the inner object, so whichever wrapper currently shares that inner object
        /// sees the same cache.
        /// </summary>
        ICachedEntity _cache
        {
            get
            {
                return innerObj._cache;
            }
            set
            {
                innerObj._cache = value;
            }
        }

        /// <summary>
        /// Call this before an operation that must not run on the cached, immutable form. It throws
        /// InvalidOperationException when the inner object is flagged immutable.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        #region [ ID ]

        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            get { return innerObj.ID; }
            // Every setter in the class follows the same pattern. It creates the inner object if
            // it is null, and swaps in innerObj.ToMutable() when the current inner object is
            // immutable. The value is then written to whatever object innerObj holds after that
            // step.
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ID = value;
            }
        }

        #endregion

        #region [ CreatedDate ]

        [Required]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        [DataMember(Name = "createdDate")]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CreatedDate = value;
            }
        }

        #endregion

        #region [ ModifiedDate ]

        [Required]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        [DataMember(Name = "modifiedDate")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedDate = value;
            }
        }

        #endregion

        #region [ ModifiedByUserName ]

        [Required]
        [StandardProperty]
        [DefaultValue("")]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }

        #endregion

        #region [ CustomProperties ]

        /// <summary>
        /// Edits the custom-property ID list kept by the inner object. The immutable form uses that
        /// list in place of the CustomProperties objects.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            innerObj.CustomPropertiesIdsAddId(id);
        }

        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            innerObj.CustomPropertiesIdsDeleteId(id);
        }

        /// <summary>
        /// Marked Child, which is why Identify, ModifyDate, ModifyUserName and CacheChildRelation
        /// cascade into these values. Owner and Tags are marked Reference and are not cascaded.
        /// </summary>
        [Child]
        [DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get { return innerObj.CustomProperties; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CustomProperties = value;
            }
        }

        #endregion

        #region [ Owner ]

        /// <summary>
        /// Sets only the stored owner ID on the inner object; the Owner object reference is not
        /// changed here.
        /// </summary>
        public void OwnerIdSetId(Guid id)
        {
            innerObj.OwnerIdSetId(id);
        }

        [Reference]
        [SecurityAccessible]
        [DataMember(Name = "owner")]
        public virtual User Owner
        {
            get { return innerObj.Owner; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Owner = value;
            }
        }

        #endregion

        #region [ Name ]

        /// <summary>
        /// Name is the entity key: GetKeyExpression compares it case-insensitively, and
        /// GetKeyAsUniqueString builds its result from it. It is indexed and limited to 256
        /// characters.
        /// </summary>
        [Required]
        [Index]
        [InCondensed]
        [MaxLength(256)]
        [SecurityAccessible]
        [DefaultValue("")]
        [DataMember(Name = "name")]
        public virtual string Name
        {
            get { return innerObj.Name; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Name = value;
            }
        }

        #endregion

        #region [ Connectionstring ]

        /// <summary>
        /// Required and limited to 100000 characters; the default constructor initialises it to the
        /// empty string.
        /// </summary>
        [Required]
        [InCondensed]
        [MaxLength(100000)]
        [DefaultValue("")]
        [DataMember(Name = "connectionstring")]
        public virtual string Connectionstring
        {
            get { return innerObj.Connectionstring; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Connectionstring = value;
            }
        }

        #endregion

        #region [ Type ]

        [InCondensed]
        [MaxLength(500)]
        [IsOptional]
        [SecurityAccessible]
        [DefaultValue("")]
        [DataMember(Name = "type")]
        public virtual string Type
        {
            get { return innerObj.Type; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Type = value;
            }
        }

        #endregion

        #region [ EngineObjectId ]

        [InCondensed]
        [MaxLength]
        [IsOptional]
        [DefaultValue("")]
        [DataMember(Name = "engineObjectId")]
        public virtual string EngineObjectId
        {
            get { return innerObj.EngineObjectId; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.EngineObjectId = value;
            }
        }

        #endregion

        #region [ Username ]

        [InCondensed]
        [MaxLength(500)]
        [IsOptional]
        [DefaultValue("")]
        [DataMember(Name = "username")]
        public virtual string Username
        {
            get { return innerObj.Username; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Username = value;
            }
        }

        #endregion

        #region [ PasswordString ]

        /// <summary>
        /// Marked CipherText and has no DataMember, so it is stored but not serialized.
        /// GetScalarCopy copies it, whereas GetFullCopy and ToImmutable copy Password instead.
        /// </summary>
        [CipherText]
        [MaxLength]
        [DefaultValue("")]
        public String PasswordString
        {
            get { return innerObj.PasswordString; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.PasswordString = value;
            }
        }

        #endregion

        #region [ Password ]

        /// <summary>
        /// Marked NotMapped and PlainText, so it is not a mapped column. GetPropertyValues, Equals
        /// and GetHashCode all include it, and ShouldSerializePassword controls whether it is
        /// serialized.
        /// </summary>
        [InCondensed]
        [MaxLength(4096)]
        [PlainText]
        [NotMapped]
        [IsOptional]
        [DataMember(Name = "password")]
        public virtual string Password
        {
            get { return innerObj.Password; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Password = value;
            }
        }

        /// <summary>
        /// Serializers that follow the ShouldSerialize naming pattern call this. It returns true
        /// only when the IncludeMasked flag is set in SerializationContext. For example, a context
        /// without that bit gives 0 after the mask, so the result is false and Password is left
        /// out.
        /// </summary>
        public bool ShouldSerializePassword()
        {
            return ((this.SerializationContext & Garvovex.Sense.Common.Serialization.SerializationContextFlags.IncludeMasked) != 0);
        }
        #endregion

        #region [ LogOn ]

        [InCondensed]
        [IsOptional]
        [DataMember(Name = "logOn")]
        public virtual LogOnEnum LogOn
        {
            get { return innerObj.LogOn; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.LogOn = value;
            }
        }

        #endregion

        #region [ Architecture ]

        [InCondensed]
        [IsOptional]
        [DataMember(Name = "architecture")]
        public virtual ArchitectureEnum Architecture
        {
            get { return innerObj.Architecture; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Architecture = value;
            }
        }

        #endregion

        #region [ Tags ]

        /// <summary>
        /// Edits the tag ID list kept by the inner object, as used by the immutable form.
        /// </summary>
        public void TagsIdsAddId(Guid id)
        {
            innerObj.TagsIdsAddId(id);
        }

        public void TagsIdsDeleteId(Guid id)
        {
            innerObj.TagsIdsDeleteId(id);
        }

        [Reference]
        [IsOptional]
        [DataMember(Name = "tags")]
        public virtual List<Tag> Tags
        {
            get { return innerObj.Tags; }
            set
            {
                if(innerObj == null) innerObj = new InnerDataConnection();
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Tags = value;
            }
        }

        #endregion


        #region constructor / destructor

        /// <summary>
        /// Sets defaults through the setters, so ID is Guid.Empty, both dates are the SQL minimum
        /// value, strings are empty and both lists are empty. Owner, Password, PasswordString,
        /// LogOn and Architecture are left at whatever the inner object's own defaults are.
        /// </summary>
        public DataConnection()
        {
            innerObj = new InnerDataConnection();
            this.ID = Guid.Empty;
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.CustomProperties = new List<CustomPropertyValue>();
            this.Name = "";
            this.Connectionstring = "";
            this.Type = "";
            this.EngineObjectId = "";
            this.Username = "";
            this.Tags = new List<Tag>();
        }

        /// <summary>
        /// Chains through the boolean constructor with false so the defaults and Init run first.
        /// The base class then copies the repository object's values onto this instance.
        /// </summary>
        public DataConnection(IRepositoryObject repositoryObject) : this(false)
        {
            base.Copy(repositoryObject, this);
        }

        /// <summary>
        /// Init(false) is called here and does nothing. With populateExtensively set, one
        /// placeholder custom property (built with the same flag), a new User owner and one Tag are
        /// added, giving a fully populated object graph.
        /// </summary>
        public DataConnection(bool populateExtensively)
        : this()
        {
            this.Init(false);
            if(populateExtensively)
            {
                this.CustomProperties.Add(new CustomPropertyValue(populateExtensively));
                this.Owner = new User();
                this.Tags.Add(new Tag());
            }
        }

        #endregion

        #region [ ICopyable<DataConnection> Members ]
        /// <summary>
        /// Copies source into this instance by using this as the target of source.GetScalarCopy. A
        /// depth of -1 means references and children are followed without limit; 0 means they are
        /// not copied.
        /// </summary>
        public void CopyFrom(DataConnection source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public DataConnection GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Starts a fresh ModelInstanceCache for each top-level copy, so the instance cache is
        /// shared only within one copy operation.
        /// </summary>
        public DataConnection GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// Fills target when one is given, otherwise a new entity. Standard properties are copied
        /// only on request. Any depth other than 0 is followed and decremented, so -1 goes to -2,
        /// -3 and so on and never stops. For example, refDepth 1 copies Owner and Tags with
        /// refDepth 0, so their own references come back null.
        /// </summary>
        internal DataConnection GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, DataConnection target = null)
        {
            DataConnection objNew = target ?? new DataConnection();

            if(includeStandardProperties)
            {
                objNew.ID = this.ID;
                objNew.CreatedDate = this.CreatedDate;
                objNew.ModifiedDate = this.ModifiedDate;
                objNew.ModifiedByUserName = this.ModifiedByUserName;
            }

            objNew.Name = this.Name;
            objNew.Connectionstring = this.Connectionstring;
            objNew.Type = this.Type;
            objNew.EngineObjectId = this.EngineObjectId;
            objNew.Username = this.Username;
            objNew.PasswordString = PasswordString;
            objNew.LogOn = this.LogOn;
            objNew.Architecture = this.Architecture;

            // Owner and each Tag go through instanceCache.GetOrAdd, with a factory that fills the
            // supplied destination. The same cache is handed down to every nested copy.
            objNew.Owner = refDepth != 0 ? instanceCache.GetOrAdd(this.Owner, (dst) => this.Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            objNew.Tags = refDepth != 0 ? this.Tags?.Select(src => instanceCache.GetOrAdd(src, (dst) => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList() : null;
            // Custom properties are copied with childDepth reduced by one and refDepth unchanged,
            // and each one is a new copy rather than going through GetOrAdd.
            objNew.CustomProperties = childDepth != 0 ? this.CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1, null)).ToList() : null;

            // When a depth of 0 produced null lists, they are replaced with empty lists. The copy
            // therefore never exposes null collections.
            if(objNew.Tags == null) objNew.Tags = new List<Tag>();
            if(objNew.CustomProperties == null) objNew.CustomProperties = new List<CustomPropertyValue>();
            return objNew;
        }

        /// <summary>
        /// Builds a copy that shares the same CustomPropertyValue, Tag and User instances with this
        /// one; only the lists themselves are new. It also carries Privileges across, which
        /// GetScalarCopy does not.
        /// </summary>
        public DataConnection GetFullCopy()
        {
            DataConnection objNew = new DataConnection
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName
            };
            objNew.CustomProperties.AddRange(this.CustomProperties);
            objNew.Owner = this.Owner;
            objNew.Name = this.Name;
            objNew.Connectionstring = this.Connectionstring;
            objNew.Type = this.Type;
            objNew.EngineObjectId = this.EngineObjectId;
            objNew.Username = this.Username;
            objNew.Password = this.Password;
            objNew.LogOn = this.LogOn;
            objNew.Architecture = this.Architecture;
            objNew.Tags.AddRange(this.Tags);
            objNew.Privileges = this.Privileges;
            return objNew;
        }
        #endregion

        #region [ IImmutable<DataConnection> Members ]
        /// <summary>
        /// Builds the cached form. References become ID lists and Owner becomes OwnerId; the
        /// explicit cache argument takes precedence over the current cache. If this is already
        /// immutable it is returned as is. If neither the argument nor the current cache is set, it
        /// throws.
        /// </summary>
        public DataConnection ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if(innerObj.Immutable) return this;
            if(cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException("DataConnection");
            }

            DataConnection objNew = new DataConnection();
            // The new inner object replaces the one the constructor created, and the cache is
            // assigned before any setter runs.
            objNew.innerObj = new InnerDataConnection();
            objNew.innerObj._cache = cache != null ? cache : _cache;
            objNew.ID = this.ID;
            objNew.CreatedDate = this.CreatedDate;
            objNew.ModifiedDate = this.ModifiedDate;
            objNew.ModifiedByUserName = this.ModifiedByUserName;

            objNew.innerObj.CustomPropertiesIds = new List<Guid>();
            if(!this.innerObj.Immutable)
            {
                // On a mutable source the IDs are taken from the live objects. A null
                // CustomProperties list yields an empty ID list, not a null one.
                if(CustomProperties != null) objNew.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID));
            }
            else
            {
                objNew.innerObj.CustomPropertiesIds.AddRange(this.innerObj.CustomPropertiesIds);
            }


            if(!this.innerObj.Immutable)
            {
                // With no Owner, OwnerId stays at whatever value the fresh inner object defaults
                // to.
                if(Owner != null) objNew.innerObj.OwnerId = this.Owner.ID;
            }
            else
            {
                objNew.innerObj.OwnerId = this.innerObj.OwnerId;
            }

            // Scalars are written directly to the inner object, bypassing the wrapper setters, and
            // the Immutable flag is only set at the end. PasswordString is not assigned in this
            // block.
            objNew.innerObj.Name = this.Name;
            objNew.innerObj.Connectionstring = this.Connectionstring;
            objNew.innerObj.Type = this.Type;
            objNew.innerObj.EngineObjectId = this.EngineObjectId;
            objNew.innerObj.Username = this.Username;
            objNew.innerObj.Password = this.Password;
            objNew.innerObj.LogOn = this.LogOn;
            objNew.innerObj.Architecture = this.Architecture;


            objNew.innerObj.TagsIds = new List<Guid>();
            if(!this.innerObj.Immutable)
            {
                if(Tags != null) objNew.innerObj.TagsIds.AddRange(this.Tags.Select(x => x.ID));
            }
            else
            {
                objNew.innerObj.TagsIds.AddRange(this.innerObj.TagsIds);
            }

            objNew.innerObj.Immutable = true;
            return objNew;
        }

        /// <summary>
        /// Returns this when the object is already mutable. Otherwise it wraps the mutable form of
        /// the inner object in a new wrapper.
        /// </summary>
        public DataConnection ToMutable()
        {
            if(!innerObj.Immutable) return this;

            DataConnection objNew = new DataConnection();
            objNew.innerObj = innerObj.ToMutable();


            return objNew;
        }
        #endregion

        /// <summary>
        /// The new wrapper shares this wrapper's inner object. The first setter call on either
        /// wrapper while that object is immutable gives that wrapper its own mutable inner object.
        /// </summary>
        public DataConnection GetCopyFromCache()
        {
            DataConnection objNew = new DataConnection();
            objNew.innerObj = innerObj;
            return objNew;
        }

        /// <summary>
        /// The source is cast to DataConnection and nothing is copied from it, so a source of
        /// another type throws InvalidCastException. A null source returns at once.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if(source == null) return;
            var sourceTyped = (DataConnection)source;
        }



        /// <summary>
        /// Only valid on the immutable, cached form with a cache attached; otherwise it throws. IDs
        /// not found in the cache are skipped. Only Add and Delete change anything; any other
        /// action type leaves the related objects untouched.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if(!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for DataConnection is only for cached objects.");
            if(_cache == null) throw new Exception("Object not in cache.");

            foreach (var pk in innerObj.CustomPropertiesIds)
            {
                var item = _cache.Get<CustomPropertyValue>(pk);
                if(item == null) continue;
                if(syncActionType == SyncActionType.Add)
                {
                    // A custom property belongs to a single entity, so its back-reference is set
                    // to this ID on Add and cleared to Guid.Empty on Delete.
                    item.DataConnectionIdSetId(ID);
                }
                else if(syncActionType == SyncActionType.Delete)
                {
                    item.DataConnectionIdSetId(Guid.Empty);
                }
            }

            foreach (var pk in innerObj.TagsIds)
            {
                var item = _cache.Get<Tag>(pk);
                if(item == null) continue;
                if(syncActionType == SyncActionType.Add)
                {
                    // Tags are shared across many connections, so this ID is added to or removed
                    // from each tag's list instead of replacing it.
                    item.DataConnectionsIdsAddId(ID);
                }
                else if(syncActionType == SyncActionType.Delete)
                {
                    item.DataConnectionsIdsDeleteId(ID);
                }
            }
        }

        /// <summary>
        /// Applies the action to the CustomProperties children of entityObject in the given cache.
        /// Add inserts only children not yet cached. Delete removes only children that are cached.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            DataConnection entity = (DataConnection) entityObject;
            switch(syncActionType)
            {
                case SyncActionType.Add:
                    foreach (CustomPropertyValue child in entity.CustomProperties)
                    {
                        if(cache.Get<CustomPropertyValue>(child.ID) == null)
                        {
                            cache.Add(child);
                        }
                    }

                    break;
                // Every current child is updated in the cache. When dbObject is given, its
                // children whose IDs are no longer present are deleted. For example, if the
                // database has A, B and C and the entity now has A and C, only B is deleted.
                case SyncActionType.Update:
                    {
                        var existingIds = new List<Guid>();
                        foreach (CustomPropertyValue child in entity.CustomProperties)
                        {
                            cache.Update(child);
                            existingIds.Add(child.ID);
                        }

                        if(dbObject != null)
                        {
                            // Get all current DB IDs, and remove any that arent in passed in entity.
                            var currentChildIds = ((DataConnection) dbObject).CustomProperties
                                .Where(x => !existingIds.Contains(x.ID))
                                .Select(x => x.ID)
                                .ToList();
                            foreach (var removedChildId in currentChildIds)
                            {
                                cache.Delete<CustomPropertyValue>(removedChildId);
                            }
                        }

                        break;
                    }
                case SyncActionType.Delete:
                    foreach (CustomPropertyValue child in entity.CustomProperties)
                    {
                        if(cache.Get<CustomPropertyValue>(child.ID) != null)
                        {
                            cache.Delete<CustomPropertyValue>(child.ID);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive name Owner is recognised. Any other name, or a missing
        /// owner, gives Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                case "Owner":
                    if(Owner != null) return Owner.ID;
                    break;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Lists each custom property and the owner as type and ID pairs. Tags are not included.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var results = new List<Tuple<Type, Guid>>();
            if(CustomProperties != null) results.AddRange(this.CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)).ToList());
            if(Owner != null) results.Add(new Tuple<Type, Guid>(typeof(User), Owner.ID));
            return results;
        }

        // Used by search indexing.
        public override IDictionary<string, string> GetPropertyValues()
        {
            // Null strings are stored as empty strings, and Owner.ID is empty when there is no
            // owner. Dates use a sortable year-month-day, T, hour-minute-second pattern followed
            // by six fractional-second digits. Tags, custom properties, LogOn and Architecture are
            // not indexed.
            var properties = new Dictionary<string, string>();
            properties.Add("ID", ID.ToString());
            properties.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            properties.Add("Name", Name ?? string.Empty);
            properties.Add("Connectionstring", Connectionstring ?? string.Empty);
            properties.Add("Type", Type ?? string.Empty);
            properties.Add("EngineObjectId", EngineObjectId ?? string.Empty);
            properties.Add("Username", Username ?? string.Empty);
            properties.Add("Password", Password ?? string.Empty);
            properties.Add("Owner.ID", Owner != null ? Owner.ID.ToString() : string.Empty);
            return properties;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            switch (referenceName)
            {
                case "Owner":
                    if(Owner != null) return Owner.ID;
                    break;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Nothing is initialised here, so the initOptional flag has no effect for this type.
        /// </summary>
        public override void Init(bool initOptional)
        {
        } // Method intentionally left empty.

        /// <summary>
        /// Compares the base class state first, then each string with ordinal, case-sensitive
        /// Equals (two nulls count as equal), then the two enums. Owner, Tags and CustomProperties
        /// are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            DataConnection objTest = obj as DataConnection;
            if(objTest == null)
                return false;

            if(!base.Equals(objTest))
                return false;

            if(this.Name == null ? objTest.Name != null : !this.Name.Equals(objTest.Name))
                return false;
            if(this.Connectionstring == null ? objTest.Connectionstring != null : !this.Connectionstring.Equals(objTest.Connectionstring))
                return false;
            if(this.Type == null ? objTest.Type != null : !this.Type.Equals(objTest.Type))
                return false;
            if(this.EngineObjectId == null ? objTest.EngineObjectId != null : !this.EngineObjectId.Equals(objTest.EngineObjectId))
                return false;
            if(this.Username == null ? objTest.Username != null : !this.Username.Equals(objTest.Username))
                return false;
            if(this.Password == null ? objTest.Password != null : !this.Password.Equals(objTest.Password))
                return false;
            if(!this.LogOn.Equals(objTest.LogOn))
                return false;
            if(!this.Architecture.Equals(objTest.Architecture))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each field hash is multiplied by 397 and
            // the results are XORed together, with 0 used for a null string. This uses the same
            // fields as Equals, so equal objects hash equally. The products wrap around on
            // overflow unless checked arithmetic is enabled.
            return base.GetHashCode()
            ^ (this.Name != null ? this.Name.GetHashCode() : 0) * 397
            ^ (this.Connectionstring != null ? this.Connectionstring.GetHashCode() : 0) * 397
            ^ (this.Type != null ? this.Type.GetHashCode() : 0) * 397
            ^ (this.EngineObjectId != null ? this.EngineObjectId.GetHashCode() : 0) * 397
            ^ (this.Username != null ? this.Username.GetHashCode() : 0) * 397
            ^ (this.Password != null ? this.Password.GetHashCode() : 0) * 397
            ^ this.LogOn.GetHashCode() * 397
            ^ this.Architecture.GetHashCode() * 397;
        }
        /// <summary>
        /// Throws ArgumentNullException for a null validator. Otherwise the result and broken rules
        /// come straight from the validator for the given operation.
        /// </summary>
        public bool Validate(IValidator<DataConnection> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if(validator == null)
            {
                throw new ArgumentNullException("validator");
            }
            return validator.IsValid(this, operation, out brokenRules);
        }

        #region IIdentifiable Members

        /// <summary>
        /// Identify, ModifyDate and ModifyUserName each apply to the base entity and then to every
        /// custom property. Owned children are stamped along with the entity; referenced tags and
        /// the owner are not.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
            foreach (var cProperties in CustomProperties)
            {
                cProperties.Identify();
            }
        }

        #endregion

        #region ITimeStampable Members

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var cProperties in CustomProperties)
            {
                cProperties.ModifyDate(modifyDate, modifyDateFlag);
            }
        }

        #endregion

        #region IUserTrackable Members

        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
            foreach (var cProperties in CustomProperties)
            {
                cProperties.ModifyUserName(modifiedByUserName);
            }
        }


        #endregion

        #region IKeyedObject Members

        /// <summary>
        /// The lambda captures this, so this.Name is read when the expression is evaluated, not
        /// when it is built. Both sides are lower-cased, so for example Sales and SALES match.
        /// </summary>
        public Expression<Func<DataConnection, bool>> GetKeyExpression()
        {
            return x => x.Name.ToLower().Equals(this.Name.ToLower());
        }

        /// <summary>
        /// Appends the name and then a newline, tab, newline separator; for example Sales becomes
        /// Sales followed by those three characters. A null Name appends nothing, so the result is
        /// just the separator.
        /// </summary>
        public string GetKeyAsUniqueString()
        {
            var build = new StringBuilder();
            build.Append(Name);
            build.Append("\n\t\n");
            return build.ToString();
        }

        #endregion

        /// <summary>
        /// The name is lower-cased with the invariant culture, so Owner and OWNER both match, and
        /// unknown names are ignored. A value that is not a User throws InvalidCastException.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            switch (propertyName)
            {
                case "owner":
                    this.Owner = (User)singleChildOrRef;
                    break;
            }
        }
    }
    #endregion
    #endregion
}
