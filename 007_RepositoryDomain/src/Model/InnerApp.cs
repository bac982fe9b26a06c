/*
 * Holds an app record: audit fields, descriptive and publishing data, a link to one owner and one
 * stream, tags, custom property values and four child collections. The public Immutable flag
 * switches between an editable mode and a frozen mode. In frozen mode, guarded setters throw, and
 * every related-object property stops reading its backing field and instead looks up _cache with
 * the matching id field or id list. Single links keep a Guid field (OwnerId, StreamId) beside the
 * object field, and each collection keeps a Guid list beside the object list; each is maintained
 * by its own SetId or AddId/DeleteId helper. ToMutable builds an editable copy from a frozen
 * instance.
 */
namespace Repository.Domain.Model
{
    using global::Repository.Domain.Model.Interfaces;
    using Garvovex.Sense.ExtendedFramework;
    public class InnerApp : AbstractRepositoryRootObject
    {
        /// <summary>
        /// Starts false and is set from outside. The getters of Owner, Stream, Tags,
        /// CustomProperties and the four child lists switch their source on it.
        /// </summary>
        public bool Immutable = false;
        /// <summary>
        /// Consulted only while Immutable is true, to resolve ids into objects. It is handed as is
        /// to copies made by ToMutable.
        /// </summary>
        public ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public string _modifiedByUserName;
        public System.Collections.Generic.IList<System.Guid> CustomPropertiesIds;
        public System.Collections.Generic.List<CustomPropertyValue> _customProperties;
        /// <summary>
        /// Read only by the frozen Owner getter and by ToMutable. The mutable getter ignores it and
        /// returns _owner, so the two can point at different users.
        /// </summary>
        public System.Guid OwnerId;
        public User _owner;
        public string _name;
        /// <summary>
        /// A string kept apart from the Guid ID; the constructor sets it to empty.
        /// </summary>
        public string _appId;
        public System.Guid _sourceAppId;
        public System.Guid _targetAppId;
        public System.DateTime _publishTime;
        public bool _published;
        /// <summary>
        /// Tag ids for frozen mode. Like every id list in this class, the constructor does not
        /// create it, so it must be assigned before the helpers or the frozen getter lock on it.
        /// </summary>
        public System.Collections.Generic.IList<System.Guid> TagsIds;
        public System.Collections.Generic.List<Tag> _tags;
        public string _description;
        /// <summary>
        /// Read by the frozen Stream getter, and by ToMutable to decide whether a stream is copied
        /// at all.
        /// </summary>
        public System.Guid StreamId;
        public Stream _stream;
        public long _fileSize;
        public System.DateTime _lastReloadTime;
        public string _thumbnail;
        public string _savedInProductVersion;
        public string _migrationHash;
        public string _dynamicColor;
        public AppAvailabilityStatus _availabilityStatus;
        /// <summary>
        /// Unlike _customProperties and _tags, the four child lists are left null by the
        /// constructor, so their mutable getters return null until assigned.
        /// </summary>
        public System.Collections.Generic.List<AppContent> _AppContents;
        public System.Collections.Generic.IList<System.Guid> AppContentsIds;
        public System.Collections.Generic.List<AppDataSegment> _AppDataSegments;
        public System.Collections.Generic.IList<System.Guid> AppDataSegmentsIds;
        public System.Collections.Generic.List<AppSeedInfo> _AppSeedInfos;
        public System.Collections.Generic.IList<System.Guid> AppSeedInfosIds;
        public System.Collections.Generic.List<AppStatus> _AppStatuss;
        public System.Collections.Generic.IList<System.Guid> AppStatussIds;

        public override System.Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "id");
                }
                this._id = value;
            }
        }
        public override System.DateTime CreatedDate
        {
            get
            {
                return this._createdDate;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "createdDate");
                }
                this._createdDate = value;
            }
        }
        public override System.DateTime ModifiedDate
        {
            get
            {
                return this._modifiedDate;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "modifiedDate");
                }
                this._modifiedDate = value;
            }
        }
        public override string ModifiedByUserName
        {
            get
            {
                return this._modifiedByUserName;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "modifiedByUserName");
                }
                this._modifiedByUserName = value;
            }
        }
        /// <summary>
        /// Adds only when the id is missing, so the list behaves as a set. It locks the same list
        /// object that the frozen CustomProperties getter locks.
        /// </summary>
        public void CustomPropertiesIdsAddId(System.Guid id)
        {
            lock (this.CustomPropertiesIds)
            {
                if (!this.CustomPropertiesIds.Contains(id))
                {
                    this.CustomPropertiesIds.Add(id);
                }
            }
        }
        /// <summary>
        /// Does nothing for an id not in the list. There is no Immutable check, so this works on
        /// frozen instances too.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(System.Guid id)
        {
            lock (this.CustomPropertiesIds)
            {
                if (this.CustomPropertiesIds.Contains(id))
                {
                    this.CustomPropertiesIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// When frozen, the cache lookup runs under the list lock with the ids present at that
        /// moment. When mutable, the backing list is returned directly and can be edited in place.
        /// </summary>
        public virtual System.Collections.Generic.List<CustomPropertyValue> CustomProperties
        {
            get
            {
                System.Collections.Generic.List<CustomPropertyValue> GetResult;
                if (this.Immutable)
                {
                    lock (this.CustomPropertiesIds)
                    {
                        GetResult = this._cache.Get<CustomPropertyValue>(this.CustomPropertiesIds);
                    }
                }
                else
                {
                    return this._customProperties;
                }
                return GetResult;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "customProperties");
                }
                this._customProperties = value;
            }
        }
        /// <summary>
        /// Assigns only when the id differs, which has the same result as a plain assignment. It
        /// does not check Immutable, so a frozen app can be pointed at another owner and the next
        /// Owner read resolves the new id; _owner is not touched.
        /// </summary>
        public void OwnerIdSetId(System.Guid id)
        {
            if (this.OwnerId != id)
            {
                this.OwnerId = id;
            }
        }
        /// <summary>
        /// When frozen, the owner is resolved from the cache by OwnerId on every read. When
        /// mutable, the getter returns _owner, which starts null.
        /// </summary>
        public virtual User Owner
        {
            get
            {
                if (this.Immutable)
                {
                    return this._cache.Get<User>(this.OwnerId);
                }
                return this._owner;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "owner");
                }
                this._owner = value;
            }
        }
        public virtual string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "name");
                }
                this._name = value;
            }
        }
        public virtual string AppId
        {
            get
            {
                return this._appId;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "appId");
                }
                this._appId = value;
            }
        }
        public virtual System.Guid SourceAppId
        {
            get
            {
                return this._sourceAppId;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "sourceAppId");
                }
                this._sourceAppId = value;
            }
        }
        public virtual System.Guid TargetAppId
        {
            get
            {
                return this._targetAppId;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "targetAppId");
                }
                this._targetAppId = value;
            }
        }
        public virtual System.DateTime PublishTime
        {
            get
            {
                return this._publishTime;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "publishTime");
                }
                this._publishTime = value;
            }
        }
        public virtual bool Published
        {
            get
            {
                return this._published;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "published");
                }
                this._published = value;
            }
        }
        /// <summary>
        /// Follows the same set-like rule as the custom property helpers: duplicates are skipped
        /// and missing ids on delete are ignored, both under the TagsIds lock.
        /// </summary>
        public void TagsIdsAddId(System.Guid id)
        {
            lock (this.TagsIds)
            {
                if (!this.TagsIds.Contains(id))
                {
                    this.TagsIds.Add(id);
                }
            }
        }
        public void TagsIdsDeleteId(System.Guid id)
        {
            lock (this.TagsIds)
            {
                if (this.TagsIds.Contains(id))
                {
                    this.TagsIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// Frozen reads go to the cache by TagsIds. Mutable reads return _tags, which the
        /// constructor creates empty.
        /// </summary>
        public virtual System.Collections.Generic.List<Tag> Tags
        {
            get
            {
                System.Collections.Generic.List<Tag> GetResult;
                if (this.Immutable)
                {
                    lock (this.TagsIds)
                    {
                        GetResult = this._cache.Get<Tag>(this.TagsIds);
                    }
                }
                else
                {
                    return this._tags;
                }
                return GetResult;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "tags");
                }
                this._tags = value;
            }
        }
        public virtual string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "description");
                }
                this._description = value;
            }
        }
        /// <summary>
        /// Works like OwnerIdSetId: a plain assignment when the id changes, with no Immutable check
        /// and no effect on _stream.
        /// </summary>
        public void StreamIdSetId(System.Guid id)
        {
            if (this.StreamId != id)
            {
                this.StreamId = id;
            }
        }
        /// <summary>
        /// When frozen, the stream is resolved by StreamId on each read. When mutable, the getter
        /// returns _stream, which is null until set.
        /// </summary>
        public virtual Stream Stream
        {
            get
            {
                if (this.Immutable)
                {
                    return this._cache.Get<Stream>(this.StreamId);
                }
                return this._stream;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "stream");
                }
                this._stream = value;
            }
        }
        /// <summary>
        /// Unlike most setters here, FileSize has no Immutable check and can be changed on a frozen
        /// instance.
        /// </summary>
        public virtual long FileSize
        {
            get
            {
                return this._fileSize;
            }
            set
            {
                this._fileSize = value;
            }
        }
        public virtual System.DateTime LastReloadTime
        {
            get
            {
                return this._lastReloadTime;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "lastReloadTime");
                }
                this._lastReloadTime = value;
            }
        }
        public virtual string Thumbnail
        {
            get
            {
                return this._thumbnail;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "thumbnail");
                }
                this._thumbnail = value;
            }
        }
        public virtual string SavedInProductVersion
        {
            get
            {
                return this._savedInProductVersion;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "savedInProductVersion");
                }
                this._savedInProductVersion = value;
            }
        }
        public virtual string MigrationHash
        {
            get
            {
                return this._migrationHash;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "migrationHash");
                }
                this._migrationHash = value;
            }
        }
        public virtual string DynamicColor
        {
            get
            {
                return this._dynamicColor;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "dynamicColor");
                }
                this._dynamicColor = value;
            }
        }
        /// <summary>
        /// Like FileSize, AvailabilityStatus can be set while Immutable is true. It starts as
        /// AppAvailabilityStatus.NotApplicable.
        /// </summary>
        public virtual AppAvailabilityStatus AvailabilityStatus
        {
            get
            {
                return this._availabilityStatus;
            }
            set
            {
                this._availabilityStatus = value;
            }
        }
        /// <summary>
        /// Frozen reads resolve AppContentsIds through the cache under that list's lock. Mutable
        /// reads return _AppContents, which is null until assigned.
        /// </summary>
        public virtual System.Collections.Generic.List<AppContent> AppContents
        {
            get
            {
                System.Collections.Generic.List<AppContent> GetResult;
                if (this.Immutable)
                {
                    lock (this.AppContentsIds)
                    {
                        GetResult = this._cache.Get<AppContent>(this.AppContentsIds);
                    }
                }
                else
                {
                    return this._AppContents;
                }
                return GetResult;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "AppContents");
                }
                this._AppContents = value;
            }
        }
        /// <summary>
        /// The add/delete pairs for all four child id lists follow one rule. Add skips an id
        /// already present, delete skips an absent one, and each locks the list it changes so it
        /// does not overlap the frozen getter of the same collection.
        /// </summary>
        public void AppContentsIdsAddId(System.Guid id)
        {
            lock (this.AppContentsIds)
            {
                if (!this.AppContentsIds.Contains(id))
                {
                    this.AppContentsIds.Add(id);
                }
            }
        }
        public void AppContentsIdsDeleteId(System.Guid id)
        {
            lock (this.AppContentsIds)
            {
                if (this.AppContentsIds.Contains(id))
                {
                    this.AppContentsIds.Remove(id);
                }
            }
        }
        public virtual System.Collections.Generic.List<AppDataSegment> AppDataSegments
        {
            get
            {
                System.Collections.Generic.List<AppDataSegment> GetResult;
                if (this.Immutable)
                {
                    lock (this.AppDataSegmentsIds)
                    {
                        GetResult = this._cache.Get<AppDataSegment>(this.AppDataSegmentsIds);
                    }
                }
                else
                {
                    return this._AppDataSegments;
                }
                return GetResult;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "AppDataSegments");
                }
                this._AppDataSegments = value;
            }
        }
        public void AppDataSegmentsIdsAddId(System.Guid id)
        {
            lock (this.AppDataSegmentsIds)
            {
                if (!this.AppDataSegmentsIds.Contains(id))
                {
                    this.AppDataSegmentsIds.Add(id);
                }
            }
        }
        public void AppDataSegmentsIdsDeleteId(System.Guid id)
        {
            lock (this.AppDataSegmentsIds)
            {
                if (this.AppDataSegmentsIds.Contains(id))
                {
                    this.AppDataSegmentsIds.Remove(id);
                }
            }
        }
        public virtual System.Collections.Generic.List<AppSeedInfo> AppSeedInfos
        {
            get
            {
                System.Collections.Generic.List<AppSeedInfo> GetResult;
                if (this.Immutable)
                {
                    lock (this.AppSeedInfosIds)
                    {
                        GetResult = this._cache.Get<AppSeedInfo>(this.AppSeedInfosIds);
                    }
                }
                else
                {
                    return this._AppSeedInfos;
                }
                return GetResult;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "AppSeedInfos");
                }
                this._AppSeedInfos = value;
            }
        }
        public void AppSeedInfosIdsAddId(System.Guid id)
        {
            lock (this.AppSeedInfosIds)
            {
                if (!this.AppSeedInfosIds.Contains(id))
                {
                    this.AppSeedInfosIds.Add(id);
                }
            }
        }
        public void AppSeedInfosIdsDeleteId(System.Guid id)
        {
            lock (this.AppSeedInfosIds)
            {
                if (this.AppSeedInfosIds.Contains(id))
                {
                    this.AppSeedInfosIds.Remove(id);
                }
            }
        }
        public virtual System.Collections.Generic.List<AppStatus> AppStatuss
        {
            get
            {
                System.Collections.Generic.List<AppStatus> GetResult;
                if (this.Immutable)
                {
                    lock (this.AppStatussIds)
                    {
                        GetResult = this._cache.Get<AppStatus>(this.AppStatussIds);
                    }
                }
                else
                {
                    return this._AppStatuss;
                }
                return GetResult;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("App", "AppStatuss");
                }
                this._AppStatuss = value;
            }
        }
        public void AppStatussIdsAddId(System.Guid id)
        {
            lock (this.AppStatussIds)
            {
                if (!this.AppStatussIds.Contains(id))
                {
                    this.AppStatussIds.Add(id);
                }
            }
        }
        public void AppStatussIdsDeleteId(System.Guid id)
        {
            lock (this.AppStatussIds)
            {
                if (this.AppStatussIds.Contains(id))
                {
                    this.AppStatussIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// Dates start at SQLMinValue, strings at empty, Published at false, FileSize at 0 and
        /// availability at NotApplicable. Only _customProperties and _tags get empty lists. The id
        /// lists, the four child lists, _owner, _stream and _cache stay null, and SourceAppId,
        /// TargetAppId, OwnerId and StreamId stay Guid.Empty.
        /// </summary>
        public InnerApp()
        {
            this._id = System.Guid.Empty;
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._customProperties = new System.Collections.Generic.List<CustomPropertyValue>();
            this._name = "";
            this._appId = "";
            this._publishTime = DateTimeUtilities.SQLMinValue;
            this._published = false;
            this._tags = new System.Collections.Generic.List<Tag>();
            this._description = "";
            this._fileSize = 0;
            this._lastReloadTime = DateTimeUtilities.SQLMinValue;
            this._thumbnail = "";
            this._savedInProductVersion = "";
            this._migrationHash = "";
            this._dynamicColor = "";
            this._availabilityStatus = AppAvailabilityStatus.NotApplicable;
        }
        /// <summary>
        /// Returns the same instance when it is already editable. Otherwise a fresh instance is
        /// filled through its setters, which pass because it starts mutable. Custom properties and
        /// tags are read from the cache and each is replaced by its ToMutable result, so the copy's
        /// lists hold separate objects.
        /// </summary>
        public InnerApp ToMutable()
        {
            if (!this.Immutable)
            {
                return this;
            }
            InnerApp f = new InnerApp();
            f._cache = this._cache;
            f.ID = this.ID;
            f.CreatedDate = this.CreatedDate;
            f.ModifiedDate = this.ModifiedDate;
            f.ModifiedByUserName = this.ModifiedByUserName;
            foreach (CustomPropertyValue p in this.CustomProperties)
            {
                f.CustomProperties.Add(p.ToMutable());
            }
            // The owner is copied only when OwnerId is set; with OwnerId equal to Guid.Empty, the
            // copy's Owner stays null. When the id is set but the cache returns null, the copy
            // gets null instead of a ToMutable call on null. The copy's own OwnerId is not
            // assigned and stays Guid.Empty.
            if (this.OwnerId != System.Guid.Empty)
            {
                User q = this.Owner;
                f.Owner = q != null ? q.ToMutable() : null;
            }
            f.Name = this.Name;
            f.AppId = this.AppId;
            f.SourceAppId = this.SourceAppId;
            f.TargetAppId = this.TargetAppId;
            f.PublishTime = this.PublishTime;
            f.Published = this.Published;
            foreach (Tag s in this.Tags)
            {
                f.Tags.Add(s.ToMutable());
            }
            f.Description = this.Description;
            // The stream follows the same rule: it is looked up only when StreamId is set,
            // converted when found and null otherwise. The copy's StreamId stays Guid.Empty.
            if (this.StreamId != System.Guid.Empty)
            {
                Stream t = this.Stream;
                f.Stream = t != null ? t.ToMutable() : null;
            }
            f.FileSize = this.FileSize;
            f.LastReloadTime = this.LastReloadTime;
            f.Thumbnail = this.Thumbnail;
            f.SavedInProductVersion = this.SavedInProductVersion;
            f.MigrationHash = this.MigrationHash;
            f.DynamicColor = this.DynamicColor;
            f.AvailabilityStatus = this.AvailabilityStatus;
            // The four child collections are assigned as the cache returns them. Their elements
            // are not converted with ToMutable, and the copy holds the very list object the getter
            // produced. None of the id lists are carried over.
            f.AppContents = this.AppContents;
            f.AppDataSegments = this.AppDataSegments;
            f.AppSeedInfos = this.AppSeedInfos;
            f.AppStatuss = this.AppStatuss;
            // Privileges, a base-class member, is carried over as its getter returns it.
            f.Privileges = this.Privileges;
            f.Immutable = false;
            return f;
        }
        /// <summary>
        /// Returns Guid.Empty whatever property name is passed.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return System.Guid.Empty;
        }
        /// <summary>
        /// Returns a new empty list on each call, so this app reports no related entities.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
        {
            return new System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>>();
        }
    }
}
