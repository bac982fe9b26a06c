/*
 * Holds one user directory record in two modes chosen by the public Immutable field. While
 * Immutable is false, every property reads and writes its backing field, and the related Settings,
 * Tags and UserSyncTasks lists are held directly as objects. Once Immutable is true, most setters
 * throw the exception built by InMemorySetException. The three related lists are then fetched
 * through _cache from the matching id lists, which the AddId and DeleteId helpers maintain under a
 * lock on each list. ToMutable turns a frozen instance back into an editable copy.
 */
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Attributes;

namespace Repository.Domain.Model
{
    /// <summary>
    /// The object lists are what the getters return while mutable, and the id lists are what they
    /// use while immutable. The constructor fills only the object lists for Settings and Tags, so
    /// the id lists must be assigned by whatever code sets Immutable to true.
    /// </summary>
    public class InnerUserDirectory : AbstractRepositoryRootObject
    {

        /// <summary>
        /// Defaults to false, so a fresh instance, including the copy built in ToMutable, accepts
        /// every setter until something sets this to true. Nothing in this class sets it to true.
        /// </summary>
        public bool Immutable = false;
        
        /// <summary>
        /// Must be non-null before the Settings, Tags or UserSyncTasks getters run while Immutable
        /// is true. ToMutable hands the same reference on to the copy.
        /// </summary>
        public ICachedEntity _cache = null;
        
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _name;
        public string _userDirectoryName;
        public bool _configured;
        public bool _operational;
        public string _type;
        public bool _syncOnlyLoggedInUsers;
        public SyncStatusEnum _syncStatus;
        public DateTime _syncLastStarted;
        public DateTime _syncLastSuccessfulEnded;
        public string _configuredError;
        public string _operationalError;
        /// <summary>
        /// The id lists are left null by the constructor. A lock on a null reference throws
        /// ArgumentNullException, so the AddId and DeleteId helpers and the immutable getters need
        /// these lists assigned first.
        /// </summary>
        public IList<Guid> SettingsIds;
        public List<UserDirectorySettings> _settings;
        public IList<Guid> TagsIds;
        public List<Tag> _tags;
        public CreationTypeEnum _creationType;
        /// <summary>
        /// Unlike _settings and _tags, this list is not set by the constructor, so UserSyncTasks on
        /// a new mutable instance returns null until it is assigned.
        /// </summary>
        public List<UserSyncTask> _UserSyncTasks;
        public IList<Guid> UserSyncTasksIds;
        
        public override Guid ID
        {
            get 
            { 
                return _id;
            }
            set 
            {
                // Most setters use this same guard: assigning while Immutable is true throws
                // instead of writing, naming the entity and the field.
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectory", "id");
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
                    throw InMemorySetException("UserDirectory", "createdDate");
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
                    throw InMemorySetException("UserDirectory", "modifiedDate");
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
                    throw InMemorySetException("UserDirectory", "modifiedByUserName");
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
                    throw InMemorySetException("UserDirectory", "name");
                }
                _name = value;
            }
        }

        public virtual string UserDirectoryName
        {
            get 
            { 
                return _userDirectoryName;
            }
            // UserDirectoryName, Configured, Operational, ConfiguredError and OperationalError
            // have no Immutable check, so they can also be written on a frozen instance.
            set 
            {
                _userDirectoryName = value;
            }
        }

        public virtual bool Configured
        {
            get 
            { 
                return _configured;
            }
            set 
            {
                _configured = value;
            }
        }

        public virtual bool Operational
        {
            get 
            { 
                return _operational;
            }
            set 
            {
                _operational = value;
            }
        }

        public virtual string Type
        {
            get 
            { 
                return _type;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectory", "type");
                }
                _type = value;
            }
        }

        public virtual bool SyncOnlyLoggedInUsers
        {
            get 
            { 
                return _syncOnlyLoggedInUsers;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectory", "syncOnlyLoggedInUsers");
                }
                _syncOnlyLoggedInUsers = value;
            }
        }

        public virtual SyncStatusEnum SyncStatus
        {
            get 
            { 
                return _syncStatus;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectory", "syncStatus");
                }
                _syncStatus = value;
            }
        }

        public virtual DateTime SyncLastStarted
        {
            get 
            { 
                return _syncLastStarted;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectory", "syncLastStarted");
                }
                _syncLastStarted = value;
            }
        }

        public virtual DateTime SyncLastSuccessfulEnded
        {
            get 
            { 
                return _syncLastSuccessfulEnded;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectory", "syncLastSuccessfulEnded");
                }
                _syncLastSuccessfulEnded = value;
            }
        }

        public virtual string ConfiguredError
        {
            get 
            { 
                return _configuredError;
            }
            set 
            {
                _configuredError = value;
            }
        }

        public virtual string OperationalError
        {
            get 
            { 
                return _operationalError;
            }
            set 
            {
                _operationalError = value;
            }
        }

        /// <summary>
        /// Adds the id only if it is absent, so the list stays free of duplicates; adding an id
        /// that is already present does nothing.
        /// </summary>
        public void SettingsIdsAddId(Guid id)
        {
            lock(SettingsIds)
            {
                if(!SettingsIds.Contains(id))
                {
                    SettingsIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Removing an absent id does nothing. Because AddId never adds duplicates, one Remove call
        /// clears the id.
        /// </summary>
        public void SettingsIdsDeleteId(Guid id)
        {
            lock(SettingsIds)
            {
                if(SettingsIds.Contains(id))
                {
                    SettingsIds.Remove(id);
                }
            }
        }

        public virtual List<UserDirectorySettings> Settings
        {
            get 
            { 
                // In immutable mode each read asks _cache for the objects whose ids are in
                // SettingsIds. It holds the same lock as the AddId and DeleteId helpers, so the id
                // list cannot change mid-lookup. In mutable mode the getter returns _settings
                // itself, so callers may add to it directly, as ToMutable does.
                if(Immutable)
                {
                    List<UserDirectorySettings> values;
                    lock (SettingsIds)
                    {
                        values = _cache.Get<UserDirectorySettings>(SettingsIds);
                    }
                    return values;
                }
                else
                {
                    return _settings;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectory", "settings");
                }
                _settings = value;
            }
        }

        public void TagsIdsAddId(Guid id)
        {
            lock(TagsIds)
            {
                if(!TagsIds.Contains(id))
                {
                    TagsIds.Add(id);
                }
            }
        }

        public void TagsIdsDeleteId(Guid id)
        {
            lock(TagsIds)
            {
                if(TagsIds.Contains(id))
                {
                    TagsIds.Remove(id);
                }
            }
        }

        public virtual List<Tag> Tags
        {
            get 
            { 
                // Same two-mode read as Settings, keyed by TagsIds.
                if(Immutable)
                {
                    List<Tag> values;
                    lock (TagsIds)
                    {
                        values = _cache.Get<Tag>(TagsIds);
                    }
                    return values;
                }
                else
                {
                    return _tags;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectory", "tags");
                }
                _tags = value;
            }
        }

        public virtual CreationTypeEnum CreationType
        {
            get 
            { 
                return _creationType;
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectory", "creationType");
                }
                _creationType = value;
            }
        }

        public virtual List<UserSyncTask> UserSyncTasks
        {
            get 
            { 
                // Same two-mode read, keyed by UserSyncTasksIds; the mutable branch may return
                // null, since _UserSyncTasks has no default.
                if(Immutable)
                {
                    List<UserSyncTask> values;
                    lock (UserSyncTasksIds)
                    {
                        values = _cache.Get<UserSyncTask>(UserSyncTasksIds);
                    }
                    return values;
                }
                else
                {
                    return _UserSyncTasks;
                }
            }
            set 
            {
                if(Immutable)
                {
                    throw InMemorySetException("UserDirectory", "UserSyncTasks");
                }
                _UserSyncTasks = value;
            }
        }

        public void UserSyncTasksIdsAddId(Guid id)
        {
            lock(UserSyncTasksIds)
            {
                if(!UserSyncTasksIds.Contains(id))
                {
                    UserSyncTasksIds.Add(id);
                }
            }
        }

        public void UserSyncTasksIdsDeleteId(Guid id)
        {
            lock(UserSyncTasksIds)
            {
                if(UserSyncTasksIds.Contains(id))
                {
                    UserSyncTasksIds.Remove(id);
                }
            }
        }

        public InnerUserDirectory()
        {
            // new Guid() equals Guid.Empty; a real id is expected to arrive later through the ID
            // setter.
            _id = new Guid();
            // All three dates start at DateTimeUtilities.SQLMinValue.
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _name = "";
            // The defaults are: descriptive text for UserDirectoryName, the connector type string
            // below, sync limited to logged-in users, status Idle, and empty error strings.
            _userDirectoryName = "Queries user directory via the corresponding User Directory Connector";
            _configured = false;
            _operational = false;
            _type = "Repository.UserDirectoryConnectors.LDAP.ActiveDirectory";
            _syncOnlyLoggedInUsers = true;
            _syncStatus = SyncStatusEnum.Idle;
            _syncLastStarted = DateTimeUtilities.SQLMinValue;
            _syncLastSuccessfulEnded = DateTimeUtilities.SQLMinValue;
            _configuredError = "";
            _operationalError = "";
            // Only _settings and _tags get empty lists; the id lists and _UserSyncTasks stay null.
            _settings = new List<UserDirectorySettings> ();
            _tags = new List<Tag> ();
            _creationType = CreationTypeEnum.Added;
        }

        public InnerUserDirectory ToMutable()
        {
            // An instance that is already mutable is returned as is, not copied, so edits to the
            // result change this object.
            if (!Immutable)
            {
                return this;
            }
            // ret starts with Immutable false, so every guarded setter below accepts its value.
            // The copy is filled through setters, while this instance is only read through its
            // getters.
            InnerUserDirectory ret = new InnerUserDirectory();
            ret._cache=_cache;
            ret.ID=ID;
            ret.CreatedDate=CreatedDate;
            ret.ModifiedDate=ModifiedDate;
            ret.ModifiedByUserName=ModifiedByUserName;
            ret.Name=Name;
            ret.UserDirectoryName=UserDirectoryName;
            ret.Configured=Configured;
            ret.Operational=Operational;
            ret.Type=Type;
            ret.SyncOnlyLoggedInUsers=SyncOnlyLoggedInUsers;
            ret.SyncStatus=SyncStatus;
            ret.SyncLastStarted=SyncLastStarted;
            ret.SyncLastSuccessfulEnded=SyncLastSuccessfulEnded;
            ret.ConfiguredError=ConfiguredError;
            ret.OperationalError=OperationalError;
            // Reading Settings here goes through the cache. Each item is made mutable and appended
            // to the empty _settings list that ret's constructor created; Tags follow the same
            // path.
            foreach(var u in Settings)
            {
                ret.Settings.Add(u.ToMutable());
            }
            foreach(var it in Tags)
            {
                ret.Tags.Add(it.ToMutable());
            }
            ret.CreationType=CreationType;
            // UserSyncTasks is passed on as the list the getter returns, without calling ToMutable
            // on its items. The id lists are not copied, so ret's SettingsIds, TagsIds and
            // UserSyncTasksIds stay null.
            ret.UserSyncTasks = UserSyncTasks;
            ret.Privileges = Privileges;
            // Restates the default, since ret was never frozen.
            ret.Immutable = false;
            return ret;
        }

        /// <summary>
        /// Returns Guid.Empty for every property name, so this type reports no related object by
        /// name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Returns a new empty list on each call, so no security-related entities are reported.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

    }
}
