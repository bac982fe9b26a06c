/*
 * Repository entity for a user directory: a thin wrapper whose declared properties all read and
 * write a single InnerUserDirectory, so an instance moves between a mutable form and an immutable
 * cached form by replacing that one reference. Most setters are copy-on-write: they create the
 * inner object if it is missing, and swap an immutable one for innerObj.ToMutable() before
 * writing. ToImmutable builds the cached form, which stores child Settings, referenced Tags and
 * navigational UserSyncTasks as ID lists alongside a cache handle; SyncRelatedCache and
 * CacheChildRelation keep related cached objects and child settings in step with it. The
 * GetScalarCopy family copies with depth limits on references and children, while GetFullCopy
 * shares the child and reference instances. Identify, ModifyDate, ModifyUserName and the
 * SerializationContext setter cascade to every Settings child.
 */
using Garvovex.RulesEngine;
using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using SyncActionType = Repository.Domain.Model.Interfaces.SyncActionType;

namespace Repository.Domain.Model
{
    [DataContract]
    [Resource(Name = "UserDirectory", FullName = "UserDirectory", Operations = Operations.All)]
    [AllowedSecurityActions(8L + 1L + 2L + 4L)]
    public class UserDirectory : AbstractRepositoryRootObject, ICopyable<UserDirectory>, IValidatable<UserDirectory>, IRebuildableEntity
    {
        /// <summary>
        /// Throws when the inner object is in its immutable cached form. Unlike the property
        /// setters, it does not swap in a mutable copy; it refuses the write instead.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable) //intercept any calls to update or add item
                throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
        }

        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override System.Guid ID
        {
            // Getters dereference innerObj directly. Every constructor sets it before any property
            // is read.
            get { return innerObj.ID; }
            // Copy-on-write setter, repeated in every mapped property. A null innerObj gets a
            // fresh InnerUserDirectory, and an immutable one is replaced by innerObj.ToMutable().
            // The write therefore lands on the inner object that ToMutable() returns rather than
            // on the immutable one held for the cache.
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserDirectory();
                }
                if (innerObj.Immutable) //intercept any calls to update or add item 
                    innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }

        [Required]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        [DataMember(Name = "createdDate")]
        [StandardProperty]
        public override System.DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserDirectory();
                }
                if (innerObj.Immutable) //intercept any calls to update or add item 
                    innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }

        [Required]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        [DataMember(Name = "modifiedDate")]
        [StandardProperty]
        public override System.DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserDirectory();
                }
                if (innerObj.Immutable) //intercept any calls to update or add item 
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }

        [Required]
        [DefaultValue("")]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [StandardProperty]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserDirectory();
                }
                if (innerObj.Immutable) //intercept any calls to update or add item 
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }

        [Required]
        [DefaultValue("")]
        [SecurityAccessible]
        [InCondensed]
        [MaxLength(255)]
        [DataMember(Name = "name")]        
        public virtual string Name
        {
            get { return innerObj.Name; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserDirectory();
                }
                if (innerObj.Immutable) //intercept any calls to update or add item 
                    innerObj = innerObj.ToMutable();
                innerObj.Name = value;
            }
        }

        /// <summary>
        /// [NotMapped] keeps this runtime status value out of the database mapping. It is left out
        /// of ToImmutable and GetPropertyValues, but Equals, GetHashCode and both copy methods
        /// include it.
        /// </summary>
        [DefaultValue("Queries user directory via the corresponding User Directory Connector")]
        [DataMember(Name = "userDirectoryName")]
        [IsOptional]
        [NotMapped]
        [SecurityAccessible]
        [MaxLength(255)]
        public virtual string UserDirectoryName
        {
            get { return innerObj.UserDirectoryName; }
            // Unlike the mapped setters, this writes straight into innerObj with no null or
            // immutability handling, so innerObj must already exist. The same holds for
            // Configured, Operational, ConfiguredError and OperationalError.
            set { innerObj.UserDirectoryName = value; }
        }

        [DefaultValue(false)]
        [DataMember(Name = "configured")]
        [IsOptional]
        [NotMapped]
        public virtual bool Configured
        {
            get { return innerObj.Configured; }
            set { innerObj.Configured = value; }
        }

        [DefaultValue(false)]
        [DataMember(Name = "operational")]
        [IsOptional]
        [NotMapped]
        public virtual bool Operational
        {
            get { return innerObj.Operational; }
            set { innerObj.Operational = value; }
        }

        /// <summary>
        /// One of the scalar fields carried into the immutable form and listed by
        /// GetPropertyValues. The constructor assigns the same default string the attribute names.
        /// </summary>
        [Required]
        [DefaultValue("Repository.UserDirectoryConnectors.LDAP.ActiveDirectory")]
        [InCondensed]
        [MaxLength(511)]
        [DataMember(Name = "type")]
        public virtual string Type
        {
            get { return innerObj.Type; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserDirectory();
                }
                if (innerObj.Immutable) //intercept any calls to update or add item 
                    innerObj = innerObj.ToMutable();
                innerObj.Type = value;
            }
        }

        [Required]
        [DefaultValue(true)]
        [DataMember(Name = "syncOnlyLoggedInUsers")]
        public virtual bool SyncOnlyLoggedInUsers
        {
            get { return innerObj.SyncOnlyLoggedInUsers; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserDirectory();
                }
                if (innerObj.Immutable) //intercept any calls to update or add item 
                    innerObj = innerObj.ToMutable();
                innerObj.SyncOnlyLoggedInUsers = value;
            }
        }

        [Required]
        [DefaultValue(SyncStatusEnum.Idle)]
        [DataMember(Name = "syncStatus")]
        public virtual SyncStatusEnum SyncStatus
        {
            get { return innerObj.SyncStatus; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserDirectory();
                }
                if (innerObj.Immutable) //intercept any calls to update or add item 
                    innerObj = innerObj.ToMutable();
                innerObj.SyncStatus = value;
            }
        }

        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        [DataMember(Name = "syncLastStarted")]
        [IsOptional]
        public virtual System.DateTime SyncLastStarted
        {
            get { return innerObj.SyncLastStarted; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserDirectory();
                }
                if (innerObj.Immutable) //intercept any calls to update or add item 
                    innerObj = innerObj.ToMutable();
                innerObj.SyncLastStarted = value;
            }
        }

        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        [DataMember(Name = "syncLastSuccessfulEnded")]
        [IsOptional]
        public virtual System.DateTime SyncLastSuccessfulEnded
        {
            get { return innerObj.SyncLastSuccessfulEnded; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserDirectory();
                }
                if (innerObj.Immutable) //intercept any calls to update or add item 
                    innerObj = innerObj.ToMutable();
                innerObj.SyncLastSuccessfulEnded = value;
            }
        }

        [DefaultValue("")]
        [DataMember(Name = "configuredError")]
        [IsOptional]
        [NotMapped]
        [MaxLength]
        public virtual string ConfiguredError
        {
            get { return innerObj.ConfiguredError; }
            set { innerObj.ConfiguredError = value; }
        }

        [DefaultValue("")]
        [DataMember(Name = "operationalError")]
        [IsOptional]
        [NotMapped]
        [MaxLength]
        public virtual string OperationalError
        {
            get { return innerObj.OperationalError; }
            set { innerObj.OperationalError = value; }
        }

        /// <summary>
        /// Holds all entity state. Replacing this one reference is how an instance switches between
        /// its mutable and immutable forms, and GetCopyFromCache shares it between wrappers.
        /// </summary>
        private InnerUserDirectory innerObj;
        /// <summary>
        /// The cache handle is stored on the inner object, so wrappers that share an inner object
        /// also share the handle. ToImmutable sets it, and SyncRelatedCache requires it.
        /// </summary>
        private ICachedEntity _cache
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
        /// Edits the inner ID list for Settings without touching the Settings list itself.
        /// ToImmutable records child settings in that ID list.
        /// </summary>
        public void SettingsIdsAddId(System.Guid id)
        {
            innerObj.SettingsIdsAddId(id);
        }

        public void SettingsIdsDeleteId(System.Guid id)
        {
            innerObj.SettingsIdsDeleteId(id);
        }

        /// <summary>
        /// [Child] marks owned children. Identify, ModifyDate and ModifyUserName cascade to them,
        /// CacheChildRelation caches them with the parent, and GetScalarCopy copies them under
        /// childDepth.
        /// </summary>
        [Child]
        [DataMember(Name = "settings")]
        public virtual List<UserDirectorySettings> Settings
        {
            get { return innerObj.Settings; }
			set 
			{
				if (innerObj == null)
				{
					innerObj = new InnerUserDirectory();
				}
				if (innerObj.Immutable) //intercept any calls to update or add item 
					innerObj = innerObj.ToMutable();
				innerObj.Settings = value;
			}
        }

        /// <summary>
        /// Edits the inner ID list for Tags only; the Tags list itself is left unchanged.
        /// </summary>
        public void TagsIdsAddId(System.Guid id)
        {
            innerObj.TagsIdsAddId(id);
        }

        public void TagsIdsDeleteId(System.Guid id)
        {
            innerObj.TagsIdsDeleteId(id);
        }

        /// <summary>
        /// [Reference] items are shared, not owned. GetScalarCopy copies them under refDepth
        /// through the instance cache, and SyncRelatedCache updates each cached tag's list of user
        /// directory IDs.
        /// </summary>
        [Reference]
        [IsOptional]
        [DataMember(Name = "tags")]
        public virtual List<Tag> Tags
        {
            get { return innerObj.Tags; }
			set 
			{
				if (innerObj == null)
				{
					innerObj = new InnerUserDirectory();
				}
				if (innerObj.Immutable) //intercept any calls to update or add item 
					innerObj = innerObj.ToMutable();
				innerObj.Tags = value;
			}
        }

        [Required]
        [DefaultValue(CreationTypeEnum.Added)]
        [DataMember(Name = "creationType")]
        public virtual CreationTypeEnum CreationType
        {
            get { return innerObj.CreationType; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new InnerUserDirectory();
                }
                if (innerObj.Immutable) //intercept any calls to update or add item 
                    innerObj = innerObj.ToMutable();
                innerObj.CreationType = value;
            }
        }

        /// <summary>
        /// [Navigational] list. GetScalarCopy resets it to empty, and GetFullCopy and
        /// CopyNavigationalProperties share the same list instance. ToImmutable records its IDs
        /// only when includeNavigational is true.
        /// </summary>
        [Navigational]
        public virtual List<UserSyncTask> UserSyncTasks
        {
            get { return innerObj.UserSyncTasks; }
			set 
			{
				if (innerObj == null)
				{
					innerObj = new InnerUserDirectory();
				}
				if (innerObj.Immutable) //intercept any calls to update or add item 
					innerObj = innerObj.ToMutable();
				innerObj.UserSyncTasks = value;
			}
        }

        /// <summary>
        /// Edits the inner ID list for tasks, which ToImmutable fills when includeNavigational is
        /// true.
        /// </summary>
        public void UserSyncTasksIdsAddId(System.Guid id)
        {
            innerObj.UserSyncTasksIdsAddId(id);
        }

        public void UserSyncTasksIdsDeleteId(System.Guid id)
        {
            innerObj.UserSyncTasksIdsDeleteId(id);
        }

        #region constructors

        /// <summary>
        /// Gives every property its starting value. Collections start as empty lists, so the
        /// cascade methods and GetFullCopy's AddRange calls can use them without null checks.
        /// </summary>
        public UserDirectory()
        {
            // Created first because the NotMapped setters below write into innerObj without
            // creating it.
            innerObj = new InnerUserDirectory();
            // Goes through the copy-on-write setter; on a fresh mutable inner object this is a
            // plain write.
            ID = default(System.Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            Name = "";
            UserDirectoryName = "Queries user directory via the corresponding User Directory Connector";
            Configured = false;
            Operational = false;
            Type = "Repository.UserDirectoryConnectors.LDAP.ActiveDirectory";
            SyncOnlyLoggedInUsers = true;
            SyncStatus = SyncStatusEnum.Idle;
            SyncLastStarted = DateTimeUtilities.SQLMinValue;
            SyncLastSuccessfulEnded = DateTimeUtilities.SQLMinValue;
            ConfiguredError = "";
            OperationalError = "";
            Settings = new List<UserDirectorySettings>();
            Tags = new List<Tag>();                        
            CreationType = CreationTypeEnum.Added;
            UserSyncTasks = new List<UserSyncTask>();
        }

        /// <summary>
        /// this(false) supplies defaults and empty lists first. base.Copy is then given
        /// repositoryObject as the source and this instance as the target.
        /// </summary>
        public UserDirectory(IRepositoryObject repositoryObject)
            : this(false)
        {
            base.Copy(repositoryObject, this);
        }

        /// <summary>
        /// Init(false) does nothing in this class. With populateExtensively true, each collection
        /// starts with one sample item: a settings child built with the same flag, and an empty
        /// Tag.
        /// </summary>
        public UserDirectory(bool populateExtensively)
            : this()
        {
            Init(false);
            if (populateExtensively)
            {
                Settings.Add(new UserDirectorySettings(populateExtensively));
                Tags.Add(new Tag());
            }
        }

        #endregion

        /// <summary>
        /// Copies source into this instance by passing this as the target. True maps to depth -1,
        /// which never reaches 0 when decremented, so references and children are followed without
        /// limit. False maps to 0, which leaves this instance with empty Tags and Settings, and
        /// UserSyncTasks is always emptied.
        /// </summary>
        public void CopyFrom(UserDirectory source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Convenience form that maps the bool to depth -1 (unlimited) or 0 (none) for both
        /// references and children.
        /// </summary>
        public UserDirectory GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Starts a new ModelInstanceCache for each call, so no cache state carries over between
        /// separate copy operations.
        /// </summary>
        public UserDirectory GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        /// <summary>
        /// A null target creates a new UserDirectory; otherwise the fields are written into target.
        /// ID, the dates and the modifier name are copied only when includeStandardProperties is
        /// true. Otherwise a new target keeps its constructor defaults.
        /// </summary>
        internal UserDirectory GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, UserDirectory target = null)
        {
            var scalarCopyFrom = target ?? new UserDirectory();

            if (includeStandardProperties)
            {
                scalarCopyFrom.ID = ID;
                scalarCopyFrom.CreatedDate = CreatedDate;
                scalarCopyFrom.ModifiedDate = ModifiedDate;
                scalarCopyFrom.ModifiedByUserName = ModifiedByUserName;
            }
			
            scalarCopyFrom.Name = Name;
            scalarCopyFrom.UserDirectoryName = UserDirectoryName;
            scalarCopyFrom.Configured = Configured;
            scalarCopyFrom.Operational = Operational;
            scalarCopyFrom.Type = Type;
            scalarCopyFrom.SyncOnlyLoggedInUsers = SyncOnlyLoggedInUsers;
            scalarCopyFrom.SyncStatus = SyncStatus;
            scalarCopyFrom.SyncLastStarted = SyncLastStarted;
            scalarCopyFrom.SyncLastSuccessfulEnded = SyncLastSuccessfulEnded;
            scalarCopyFrom.ConfiguredError = ConfiguredError;
            scalarCopyFrom.OperationalError = OperationalError;
            scalarCopyFrom.CreationType = CreationType;

            // refDepth 0 stops here. Otherwise each tag is copied with refDepth - 1 through
            // instanceCache.GetOrAdd, given the source tag and a factory that fills dst. Example:
            // refDepth 1 copies the tags but hands them 0, so their own references are not
            // followed; -1 becomes -2, -3 and so on, never 0.
            scalarCopyFrom.Tags = refDepth == 0
                ? null
                : Tags?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList();
            // A null result, from depth 0 or from a null source list, becomes an empty list, which
            // keeps the collection safe to iterate later.
            if (scalarCopyFrom.Tags == null) scalarCopyFrom.Tags = new List<Tag>();

            // Owned children decrease childDepth and pass refDepth through unchanged. At this
            // level they are not routed through instanceCache, though the cache object is handed
            // down.
            scalarCopyFrom.Settings = childDepth == 0
                ? null
                : Settings?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1, null)).ToList();
            if (scalarCopyFrom.Settings == null) scalarCopyFrom.Settings = new List<UserDirectorySettings>();
            // Navigational tasks are never copied by the scalar copy.
            scalarCopyFrom.UserSyncTasks = new List<UserSyncTask>();
            return scalarCopyFrom;
        }
        /// <summary>
        /// Shallow full copy. Scalars and standard properties are copied, but the new Settings and
        /// Tags lists receive the same element instances. UserSyncTasks and Privileges are assigned
        /// directly, so changes to a shared child or task show in both objects.
        /// </summary>
        public UserDirectory GetFullCopy()
        {
            var fullCopy = new UserDirectory
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                Name = Name,
                UserDirectoryName = UserDirectoryName,
                Configured = Configured,
                Operational = Operational,
                Type = Type,
                SyncOnlyLoggedInUsers = SyncOnlyLoggedInUsers,
                SyncStatus = SyncStatus,
                SyncLastStarted = SyncLastStarted,
                SyncLastSuccessfulEnded = SyncLastSuccessfulEnded,
                ConfiguredError = ConfiguredError,
                OperationalError = OperationalError
            };
            // Appends to the empty lists the constructor made. A null Settings or Tags would make
            // List.AddRange throw ArgumentNullException.
            fullCopy.Settings.AddRange(Settings);
			fullCopy.Tags.AddRange(Tags);
			fullCopy.CreationType = CreationType;
            fullCopy.UserSyncTasks = UserSyncTasks;
            fullCopy.Privileges = Privileges;
            return fullCopy;
        }

        /// <summary>
        /// Returns this when already immutable. Otherwise it needs a cache, either the argument or
        /// the one already on this instance; the argument wins when both exist.
        /// </summary>
        public UserDirectory ToImmutable(ICachedEntity cache, bool includeNavigational = true) //when all info needed. This for caching
        {
            if (innerObj.Immutable)
                return this;
            // Throws when neither cache is available, since SyncRelatedCache later resolves the
            // stored ID lists through that cache.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException(typeof(UserDirectory).Name);
            // The constructor's inner object is replaced by a blank one just below, so only the
            // fields assigned afterwards carry over. The NotMapped status fields are not among
            // them.
            var immutableCopy = new UserDirectory();

            immutableCopy.innerObj = new InnerUserDirectory();
            //for all primitive properties
            immutableCopy.innerObj._cache = cache == null ? _cache : cache;
            // These four go through the public setters. Immutable is still false on the new inner
            // object, so each write is a plain assignment; the remaining fields are written
            // straight to the inner object.
            immutableCopy.ID = ID;
            immutableCopy.CreatedDate = CreatedDate;
            immutableCopy.ModifiedDate = ModifiedDate;
            immutableCopy.ModifiedByUserName = ModifiedByUserName;
            immutableCopy.innerObj.Name = Name;

            immutableCopy.innerObj.Type = Type;

            immutableCopy.innerObj.SyncOnlyLoggedInUsers = SyncOnlyLoggedInUsers;
            immutableCopy.innerObj.SyncStatus = SyncStatus;
            immutableCopy.innerObj.SyncLastStarted = SyncLastStarted;
            immutableCopy.innerObj.SyncLastSuccessfulEnded = SyncLastSuccessfulEnded;

            //for all collection of references depends on if Inner object is immutable or not
            immutableCopy.innerObj.SettingsIds = new List<System.Guid>();
            // Collections are kept only as ID lists. Here the IDs come from the live Settings
            // objects, and a null Settings list leaves the ID list empty.
            if (!innerObj.Immutable && Settings != null)
                immutableCopy.innerObj.SettingsIds.AddRange(Settings.Select(x => x.ID)); 
            else if (innerObj.Immutable)
                immutableCopy.innerObj.SettingsIds.AddRange(innerObj.SettingsIds);

            immutableCopy.innerObj.TagsIds = new List<System.Guid>();
            // Tags are stored the same way, as the IDs of the live tag objects.
            if (!innerObj.Immutable && Tags != null)
                immutableCopy.innerObj.TagsIds.AddRange(Tags.Select(x => x.ID)); 
            else if (innerObj.Immutable)
                immutableCopy.innerObj.TagsIds.AddRange(innerObj.TagsIds);

            //for enum
            immutableCopy.innerObj.CreationType = CreationType;

            immutableCopy.innerObj.UserSyncTasksIds = new List<System.Guid>();
            // With includeNavigational false, the task ID list stays empty.
            if (includeNavigational)
            {
                if (!innerObj.Immutable && UserSyncTasks != null)
                    immutableCopy.innerObj.UserSyncTasksIds.AddRange(UserSyncTasks.Select(x => x.ID)); 
                else if (innerObj.Immutable)
                    immutableCopy.innerObj.UserSyncTasksIds.AddRange(innerObj.UserSyncTasksIds);
            }

            // Set last because the setters used above check this flag and would swap in a mutable
            // inner object if it were already true.
            immutableCopy.innerObj.Immutable = true;                      
            return immutableCopy;
        }

        /// <summary>
        /// Returns this when already mutable. Otherwise it wraps innerObj.ToMutable() in a new
        /// instance, and the default constructor's inner object is replaced by the initializer.
        /// </summary>
        public UserDirectory ToMutable()
        {
            if (!innerObj.Immutable)
                return this;
            var mutableCopy = new UserDirectory()
            {
                innerObj = innerObj.ToMutable()
            };            
            return mutableCopy;
        }
        /// <summary>
        /// Returns a new wrapper around the same inner object, immutable or not, and with it the
        /// same _cache. Only a later write through a copy-on-write setter replaces that wrapper's
        /// inner reference.
        /// </summary>
        public UserDirectory GetCopyFromCache()
        {
            return new UserDirectory()
            {
                innerObj = innerObj
            };
        }
        
		#region ICopyable Members			

		/// <summary>
		/// A null source is ignored. Any type other than UserDirectory throws InvalidCastException,
		/// and the task list is shared by reference, not copied.
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{			
			if (source != null)
			{
				var src = (UserDirectory)source;
				UserSyncTasks = src.UserSyncTasks;
			}			
		}

        #endregion

        #region Relational Cache methods

        /// <summary>
        /// Valid only in the cached form, and needs the cache that ToImmutable sets. Each cached
        /// child setting gets its parent ID set or cleared, and each cached tag gets this
        /// directory's ID added or removed. IDs missing from the cache are skipped, and action
        /// types other than Add and Delete change nothing.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (innerObj.Immutable)
            {
                if (_cache == null)
                    throw new System.Exception("Object not in cache.");
                foreach (var id in innerObj.SettingsIds)
                {
                    var related = _cache.Get<UserDirectorySettings>(id);
                    if (related != null)
                    {
                        switch (syncActionType)
                        {
                            case SyncActionType.Add:
                                related.UserDirectoryIdSetId(ID);
                                break;
                            case SyncActionType.Delete:
                                // Delete clears the setting's back-reference to Guid.Empty; the
                                // setting itself stays in the cache.
                                related.UserDirectoryIdSetId(System.Guid.Empty);
                                break;
                        }
                    }
                }
                foreach (var id in innerObj.TagsIds)
			    {
				    var related = _cache.Get<Tag>(id);
				    if (related != null){
					    switch(syncActionType)
					    {
						    case SyncActionType.Add:
							    related.UserDirectorysIdsAddId(ID);
							    break;
						    case SyncActionType.Delete:
							    related.UserDirectorysIdsDeleteId(ID);
							    break;
					    }
				    }
			    }
            }
            else
                throw new System.Exception("Invalid operation. SyncRelatedCache for UserDirectory is only for cached objects.");
        }

        /// <summary>
        /// Keeps child Settings in the passed cache in step with the parent, using the cache
        /// argument rather than _cache. entityObject must be a UserDirectory whose Settings list is
        /// non-null.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            var obj = (UserDirectory)entityObject;
            switch (syncActionType)
            {
                case SyncActionType.Add:
					// Add caches only settings whose ID is not yet present; settings already
					// cached by ID are left as they are.
					foreach (var id in obj.Settings)
					{    
						if (cache.Get<UserDirectorySettings>(id.ID) == null)
						{                             
							cache.Add(id);                            
						}
						}
                    break;

                case SyncActionType.Update:
					// Update refreshes every current setting, then deletes from the cache the
					// settings present on dbObject but no longer on entityObject. Example:
					// dbObject has A and B and entityObject has A and C, so A and C are updated
					// and B is deleted. With dbObject null, nothing is deleted.
					var existingIds = new List<System.Guid>();
                    foreach (var id in obj.Settings)
					{
						cache.Update(id);                        
                        existingIds.Add(id.ID);
					}
                    if (dbObject != null)
                        foreach (var id in ((UserDirectory)dbObject).Settings.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                            cache.Delete<UserDirectorySettings>(id);

                    break;              
                case SyncActionType.Delete:
					// Delete removes each child setting that is in the cache and skips those that
					// are absent.
					foreach (var id in obj.Settings)
					{
						if (cache.Get<UserDirectorySettings>(id.ID) != null)
						{                              
							cache.Delete<UserDirectorySettings>(id.ID);                            
						}
					}
                    break;
            }
        }

        #endregion

        /// <summary>
        /// This type has no single-valued related properties, so every name, known or not, gives
        /// Guid.Empty.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                default:
                    return System.Guid.Empty;
            }
        }

        /// <summary>
        /// No related entities feed security checks; a new empty list is returned on each call.
        /// </summary>
        public override List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
        {
            return new List<System.Tuple<System.Type, System.Guid>>();
        }

        /// <summary>
        /// Persisted scalar fields as strings. Null strings become empty, dates use the pattern
        /// yyyyMMddTHHmmss.ffffff with six fractional digits, and bools give "True" or "False". The
        /// NotMapped fields, SyncStatus, CreationType and the collections are left out.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var values = new Dictionary<string,string>();
            values.Add(nameof(ID), ID.ToString());
            values.Add(nameof(CreatedDate), CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add(nameof(ModifiedDate), ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add(nameof(ModifiedByUserName), ModifiedByUserName ?? string.Empty);
            values.Add(nameof(Name), Name ?? string.Empty);
            values.Add(nameof(Type), Type ?? string.Empty);
            values.Add(nameof(SyncOnlyLoggedInUsers), SyncOnlyLoggedInUsers.ToString());
            values.Add(nameof(SyncLastStarted), SyncLastStarted.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add(nameof(SyncLastSuccessfulEnded), SyncLastSuccessfulEnded.ToString("yyyyMMddTHHmmss.ffffff"));
            return values;
        }

        /// <summary>
        /// No single references exist here, so every reference name gives Guid.Empty.
        /// </summary>
        public override System.Guid GetSingleReferenceID(string referenceName)
        {
            switch (referenceName)
            {
                default:
                    return System.Guid.Empty;
            }
        }

        /// <summary>
        /// Nothing to set up for this type; the bool constructor still calls it.
        /// </summary>
        public override void Init(bool initOptional)
        {            
        }

        /// <summary>
        /// Compares base equality plus every scalar property, NotMapped status fields included. A
        /// null string equals only null, string.Equals compares ordinally, and Settings, Tags and
        /// UserSyncTasks are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var toCompare = obj as UserDirectory;
            if (toCompare != null &&
                base.Equals(toCompare) &&
                (Name == null ? toCompare.Name == null : Name.Equals(toCompare.Name)) &&
                (UserDirectoryName == null ? toCompare.UserDirectoryName == null : UserDirectoryName.Equals(toCompare.UserDirectoryName)) &&
                Configured.Equals(toCompare.Configured) && 
                Operational.Equals(toCompare.Operational) && 
                (Type == null ? toCompare.Type == null : Type.Equals(toCompare.Type)) && 
                SyncOnlyLoggedInUsers.Equals(toCompare.SyncOnlyLoggedInUsers) && 
                SyncStatus.Equals(toCompare.SyncStatus) && 
                SyncLastStarted.Equals(toCompare.SyncLastStarted) && 
                SyncLastSuccessfulEnded.Equals(toCompare.SyncLastSuccessfulEnded) && 
                (ConfiguredError == null ? toCompare.ConfiguredError == null : ConfiguredError.Equals(toCompare.ConfiguredError)) && 
                (OperationalError == null ? toCompare.OperationalError == null : OperationalError.Equals(toCompare.OperationalError)) && 
                CreationType.Equals(toCompare.CreationType)
			)
            return true;

            return false;
        }

        /// <summary>
        /// Combines the same fields Equals compares, so a field added to one must be added to the
        /// other. Multiplication binds tighter than XOR, so each hash is multiplied by 397 before
        /// XOR, and any overflow wraps in C#'s default unchecked context. A bool hash is 1 or 0, so
        /// a true flag contributes 397.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() 
                ^ (Name != null ? Name.GetHashCode() : 0) * 397
				^ (UserDirectoryName != null ? UserDirectoryName.GetHashCode() : 0) * 397
                ^ Configured.GetHashCode() * 397
                ^ Operational.GetHashCode() * 397
                ^ (Type != null ? Type.GetHashCode() : 0) * 397
                ^ SyncOnlyLoggedInUsers.GetHashCode() * 397
                ^ SyncStatus.GetHashCode() * 397
                ^ SyncLastStarted.GetHashCode() * 397
                ^ SyncLastSuccessfulEnded.GetHashCode() * 397
                ^ (ConfiguredError != null ? ConfiguredError.GetHashCode() : 0) * 397
                ^ (OperationalError != null ? OperationalError.GetHashCode() : 0) * 397
                ^ CreationType.GetHashCode() * 397;
        }
        /// <summary>
        /// A null validator throws ArgumentNullException; otherwise the validator decides and fills
        /// brokenRules.
        /// </summary>
        public bool Validate(IValidator<UserDirectory> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
                throw new System.ArgumentNullException("validator");

            return validator.IsValid(this, operation, out brokenRules);
        }


        /// <summary>
        /// Runs the base step, then each child setting; tags are references and are not cascaded.
        /// Settings must be non-null, which the constructors and GetScalarCopy keep true.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
            List<UserDirectorySettings> childCollection;
            childCollection = Settings;
            foreach (var child in childCollection)
            {
                child.Identify();
            }

        }

        /// <summary>
        /// Children get the same date and flag as the parent, so owned settings change in step with
        /// it.
        /// </summary>
        public override void ModifyDate(System.DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
            List<UserDirectorySettings> childCollection;
			childCollection = Settings;
			foreach (var child in childCollection)
            {
                child.ModifyDate(modifyDate, modifyDateFlag);
            }
        }

        /// <summary>
        /// Cascades the modifier name to each child setting, as ModifyDate does with the date.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
            List<UserDirectorySettings> childCollection;
			childCollection = Settings;
			foreach (var child in childCollection)
            {
                child.ModifyUserName(modifiedByUserName);
            }
        }

        /// <summary>
        /// No single child or reference properties exist on this type, so rebuild requests are
        /// ignored.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {            
        }

        public override SerializationContextFlags SerializationContext 
        { 
            get => _serializationContext;
            // Stores the context, then replaces each child setting with its ToMutable() result
            // before setting the context on it, so the context is written to those results.
            // Assigning Settings goes through the copy-on-write setter.
            set
            {
                _serializationContext = value;
                if (Settings != null)
                {
                    Settings = Settings.Select(x => x.ToMutable()).ToList();            
                    Settings.ForEach(x => x.SerializationContext = value);
                }
            }
        }
    }
}
