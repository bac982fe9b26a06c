/*
 * Defines a notification entity whose data properties all read and write through one private inner
 * object, which exists either in a mutable form holding loaded related objects or in an immutable,
 * cache-bound form holding only related IDs. Every property setter first creates the inner object
 * if it is absent and, if the inner object is immutable, replaces it with innerObj.ToMutable()
 * before writing, so the previously held inner instance is not written through properties.
 * ToImmutable builds the cache-bound form. SyncRelatedCache then uses its ID lists to add or
 * remove back-references on related cached objects, and CacheChildRelation keeps the custom
 * property children in the cache in step. GetScalarCopy follows references and children down to
 * chosen depths, while GetFullCopy puts the same related instances into new lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System.Linq;
using Newtonsoft.Json;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Domain.Model
{
    [DataContract]
    [Resource(Name = "SystemNotification", FullName = "SystemNotification", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
    public class SystemNotification : AbstractRepositoryRootObject, ICopyable<SystemNotification>, IValidatable<SystemNotification>, ICustomPropertiesObject, ICustomPropertyResourceObject, IRebuildableEntity
    {
        /// <summary>
        /// Holds every value this wrapper exposes. It is replaced rather than edited once it is
        /// immutable, and GetCopyFromCache lets several wrappers share one instance.
        /// </summary>
        private InnerSystemNotification innerObj;

        /// <summary>
        /// Forwards to the inner object, so the cache reference travels with innerObj when a
        /// wrapper shares or swaps it.
        /// </summary>
        private ICachedEntity _cache 
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value;}
        }

        /// <summary>
        /// Property setters do not call this; they switch to a mutable inner instead. Callers that
        /// must refuse writes to a cached instance call this first and get an
        /// InvalidOperationException.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        #region Scalar Properties

        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID { 
            get { return innerObj.ID; }
            // Same pattern as every setter below: create innerObj if null, swap an immutable inner
            // for innerObj.ToMutable(), then write. The getter has no null guard and relies on
            // every constructor having set innerObj.
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ID = value; }
        }

        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]

        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00" /* DateTimeUtilities.SQLMinValue */)]
        public override DateTime CreatedDate { 
            get { return innerObj.CreatedDate; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.CreatedDate = value; }
        }
        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]

        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00" /* DateTimeUtilities.SQLMinValue */)]
        public override DateTime ModifiedDate { 
            get { return innerObj.ModifiedDate; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ModifiedDate = value; }
        }
        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]

        [DefaultValue("")]
        public override string ModifiedByUserName { 
            get { return innerObj.ModifiedByUserName; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ModifiedByUserName = value; }
        }
        

        [InCondensed]
        [Required]
        [MaxLength(255)]
        [DataMember(Name = "title")]
        [DefaultValue("")]
        public virtual string Title
        {
            get { return innerObj.Title; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.Title = value; }
        }
        

        
        [Required]
        [MaxLength]
        [DataMember(Name = "message")]
        [DefaultValue("")]
        public virtual string Message
        {
            get { return innerObj.Message; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.Message = value; }
        }
        

        [IsOptional]
        [MaxLength]
        [DataMember(Name = "url")]
        [DefaultValue("")]
        public virtual string Url
        {
            get { return innerObj.Url; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.Url = value; }
        }
        

        /// <summary>
        /// Has no DataMember, so data-contract serialization leaves it out, while the array form
        /// below carries NotMapped and so is left out of database mapping instead.
        /// </summary>
        [MaxLength]
        [DefaultValue("")]
        public string TaskTriggerStatusesString
        {
            get { return innerObj.TaskTriggerStatusesString; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.TaskTriggerStatusesString = value; }
        }

        [IsOptional]
        [NotMapped]
        [DataMember(Name = "taskTriggerStatuses")]

        [DefaultValue(new TaskExecutionStatus[] { })]
        public virtual TaskExecutionStatus[] TaskTriggerStatuses
        {
            get { return innerObj.TaskTriggerStatuses; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.TaskTriggerStatuses = value; }
        }
        

        /// <summary>
        /// Same split as the task status pair: this string form has no DataMember, and TargetGroups
        /// below is NotMapped.
        /// </summary>
        [MaxLength]
        [DefaultValue("")]
        public string TargetGroupsString
        {
            get { return innerObj.TargetGroupsString; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.TargetGroupsString = value; }
        }

        /// <summary>
        /// The Target Groups of this System Notification
        /// </summary>
        [IsOptional]
        [NotMapped]

        [SecurityAccessibleAttribute]
        [MaxLength]
        [DataMember(Name = "targetGroups")]

        [DefaultValue(new string[] { })]
        public virtual string[] TargetGroups
        {
            get { return innerObj.TargetGroups; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.TargetGroups = value; }
        }
        

        [IsOptional]
        [InCondensed]
        [DataMember(Name = "lastTriggeredDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00" /* DateTimeUtilities.SQLMinValue */)]
        public virtual DateTime LastTriggeredDate
        {
            get { return innerObj.LastTriggeredDate; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.LastTriggeredDate = value; }
        }
        
        #endregion // Scalar Properties

        #region IDs getters/setters
        
        /// <summary>
        /// Unlike the property setters, these ID-list methods forward straight to innerObj without
        /// switching to a mutable inner. They therefore change the ID list of whatever inner is
        /// held here, including an immutable cached one. SyncRelatedCache calls the matching
        /// methods on related cached types in this way.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            innerObj.CustomPropertiesIdsAddId(id);
        }

        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            innerObj.CustomPropertiesIdsDeleteId(id);
        }


        public void ReloadTasksIdsAddId(Guid id)
        {
            innerObj.ReloadTasksIdsAddId(id);
        }

        public void ReloadTasksIdsDeleteId(Guid id)
        {
            innerObj.ReloadTasksIdsDeleteId(id);
        }


        public void TargetUsersIdsAddId(Guid id)
        {
            innerObj.TargetUsersIdsAddId(id);
        }

        public void TargetUsersIdsDeleteId(Guid id)
        {
            innerObj.TargetUsersIdsDeleteId(id);
        }



        #endregion

        #region Reference Properties


        /// <summary>
        /// Target Users of this System Notification
        /// </summary>
        [Reference]
        [IsOptional]
        [SecurityAccessibleAttribute]
        [DataMember(Name = "targetUsers")]
        public virtual List<User> TargetUsers 
        {
            get { return innerObj.TargetUsers; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.TargetUsers = value; }
        }

        #endregion

        #region Children Properties


        /// <summary>
        /// Custom Properties of this System Notification
        /// </summary>
        [Child]
        [DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get { return innerObj.CustomProperties; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.CustomProperties = value; }
        }
        
        /// <summary>
        /// Reload Tasks that this System Notification is applicable
        /// </summary>
        [Reference]
        [IsOptional]
        [DataMember(Name = "reloadTasks")]
        public virtual List<ReloadTask> ReloadTasks 
        {
            get { return innerObj.ReloadTasks; }
            set { if (innerObj == null) { innerObj = new InnerSystemNotification(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ReloadTasks = value; }
        }
        
        #endregion // Children Properties
        
        /// <summary>
        /// Gives every property a non-null starting value, with empty strings, empty arrays, empty
        /// lists and the SQL minimum date, so a new instance can be read without null checks on its
        /// collections.
        /// </summary>
        public SystemNotification()
        {
            innerObj = new InnerSystemNotification();
            this.ID = new Guid();

            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            this.CustomProperties = new List<CustomPropertyValue>();
            this.Title = "";
            this.Message = "";
            this.Url = "";
            this.ReloadTasks = new List<ReloadTask>();
            this.TaskTriggerStatuses = new TaskExecutionStatus[] {};
            this.TargetGroups = new string[] {};
            this.TargetUsers = new List<User>();
            this.LastTriggeredDate = DateTimeUtilities.SQLMinValue;
        }
        
        /// <summary>
        /// Chains through this(false) so that innerObj and all defaults exist before Copy fills the
        /// instance from repositoryObject.
        /// </summary>
        public SystemNotification (IRepositoryObject repositoryObject) : this (false)
        {
            this.Copy(repositoryObject, this);
        }
        				
        /// <summary>
        /// Constructor that allows extensive population for all children and references
        /// </summary>
        /// <param name="populateExtensively">if true, will populate all children and references</param>
        public SystemNotification(bool populateExtensively)
            : this()
        {
            Init(false);
            // With populateExtensively true, each of the three related lists gets exactly one new
            // placeholder item, and the custom property placeholder is itself built extensively.
            if (populateExtensively)
            {
                this.CustomProperties.Add(new CustomPropertyValue(populateExtensively));
                this.ReloadTasks.Add(new ReloadTask());
                this.TargetUsers.Add(new User());
            }
        }

        public void CopyFrom (SystemNotification source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Copies from source into this instance by passing this as the target. A depth of -1
            // never reaches 0 when decremented, so it means no depth limit, and 0 means related
            // lists end up empty.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0 , includeRefsAndChildren ? -1: 0, this);
        }
        public SystemNotification GetScalarCopy (bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Maps the flag onto depths: true gives -1 for both (unlimited), false gives 0 for
            // both (scalars only, empty related lists).
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }
        public SystemNotification GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }
        /// <summary>
        /// Recursive worker for all scalar copies. instanceCache is created once per top-level call
        /// and handed unchanged to every nested GetScalarCopy, so the whole copy graph shares it.
        /// </summary>
        internal SystemNotification GetScalarCopy (ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth , int childDepth, SystemNotification target = null)
        {
            // When a target is given, it is filled in place and returned. Otherwise a new default
            // instance is filled.
            SystemNotification targetObject = target ?? new SystemNotification();
            // Without this flag the target keeps its own ID, dates and user name: defaults for a
            // new object, or the existing values for CopyFrom.
            if (includeStandardProperties)
            {
                targetObject.ID = this.ID;
                targetObject.CreatedDate = this.CreatedDate;
                targetObject.ModifiedDate = this.ModifiedDate;
                targetObject.ModifiedByUserName = this.ModifiedByUserName;
                
            }
			
			        targetObject.Title = this.Title;
            targetObject.Message = this.Message;
            targetObject.Url = this.Url;
            
            targetObject.TaskTriggerStatuses = this.TaskTriggerStatuses;
            
            targetObject.TargetGroups = this.TargetGroups;
            
            targetObject.LastTriggeredDate = this.LastTriggeredDate;
            
            // References stop when refDepth reaches 0. Each referenced item goes through
            // instanceCache.GetOrAdd with refDepth lowered by one and childDepth passed on
            // unchanged. Example: refDepth 1 copies the ReloadTasks themselves with refDepth 0, so
            // their own references come out empty. A zero depth or a null source list both yield
            // an empty list.
            targetObject.ReloadTasks = (refDepth != 0 ? ReloadTasks?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1 , childDepth, dst)))?.ToList() : null) ?? new List<ReloadTask>();

            
            targetObject.TargetUsers = (refDepth != 0 ? TargetUsers?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1 , childDepth, dst)))?.ToList() : null) ?? new List<User>();

            // Children use childDepth the same way but keep refDepth as is, and they are copied
            // directly rather than through GetOrAdd. Example: childDepth 0 leaves CustomProperties
            // as a new empty list.
            targetObject.CustomProperties = (childDepth != 0 ? this.CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList() : null) ?? new List<CustomPropertyValue>();
            return targetObject;
        }

        /// <summary>
        /// Puts the source's related objects into the copy's lists by reference, so children and
        /// references are the same instances rather than copies. Standard properties are always
        /// included here.
        /// </summary>
        public SystemNotification GetFullCopy()
        {

            var copy = new SystemNotification();
            copy.ID = this.ID;
            copy.CreatedDate = this.CreatedDate;
            copy.ModifiedDate = this.ModifiedDate;
            copy.ModifiedByUserName = this.ModifiedByUserName;
            copy.CustomProperties.AddRange(this.CustomProperties);
            copy.Title = this.Title;
            copy.Message = this.Message;
            copy.Url = this.Url;
            copy.ReloadTasks.AddRange(this.ReloadTasks);
            copy.TaskTriggerStatuses = this.TaskTriggerStatuses;
            copy.TargetGroups = this.TargetGroups;
            copy.TargetUsers.AddRange(this.TargetUsers);
            copy.LastTriggeredDate = this.LastTriggeredDate;
             // Privileges are carried over here, but none of the GetScalarCopy overloads copy
             // them.
             copy.Privileges = this.Privileges;			
            return copy;
        }

        /// <summary>
        /// Builds the cache-bound form, in which related objects are replaced by their IDs and
        /// later writes go to a new mutable inner.
        /// </summary>
        public SystemNotification ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An already immutable object is returned as is, and any cache argument is ignored.
            if (innerObj.Immutable) return this;

            // One cache must be available, either passed in or already held by this instance;
            // otherwise InMemoryMissingCacheObjectException is thrown.
            if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("SystemNotification");

            var copy = new SystemNotification();
            // Replaces the inner object built by the constructor, so the copy starts clean, and
            // binds the cache, preferring the argument over this instance's own cache.
            copy.innerObj = new InnerSystemNotification();
            copy.innerObj._cache = cache != null ? cache : _cache;

            copy.ID = this.ID;
            copy.CreatedDate = this.CreatedDate;
            copy.ModifiedDate = this.ModifiedDate;
            copy.ModifiedByUserName = this.ModifiedByUserName;

            copy.innerObj.CustomPropertiesIds = new List<Guid>();
            if (!this.innerObj.Immutable)
            {
                // Related objects collapse to their IDs. A null list leaves the ID list empty
                // rather than null. Example: two custom properties give a two-element
                // CustomPropertiesIds.
                if (this.CustomProperties != null) copy.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID));
            }
            else
            {
                copy.innerObj.CustomPropertiesIds.AddRange(this.innerObj.CustomPropertiesIds);
            }
            copy.innerObj.Title = this.Title;
            copy.innerObj.Message = this.Message;
            copy.innerObj.Url = this.Url;
            copy.innerObj.ReloadTasksIds = new List<Guid>();
            if (!this.innerObj.Immutable)
            {
                if (this.ReloadTasks != null) copy.innerObj.ReloadTasksIds.AddRange(this.ReloadTasks.Select(x => x.ID));
            }
            else
            {
                copy.innerObj.ReloadTasksIds.AddRange(this.innerObj.ReloadTasksIds);
            }
            copy.innerObj.TaskTriggerStatuses = this.TaskTriggerStatuses;
            copy.innerObj.TargetGroups = this.TargetGroups;
            copy.innerObj.TargetUsersIds = new List<Guid>();
            if (!this.innerObj.Immutable)
            {
                if (this.TargetUsers != null) copy.innerObj.TargetUsersIds.AddRange(this.TargetUsers.Select(x => x.ID));
            }
            else
            {
                copy.innerObj.TargetUsersIds.AddRange(this.innerObj.TargetUsersIds);
            }
            copy.innerObj.LastTriggeredDate = this.LastTriggeredDate;

            // Set only after all fields are written. Setting it earlier would make the setters
            // above swap in a mutable inner and lose the cache binding.
            copy.innerObj.Immutable = true;

            return copy;
        }
        /// <summary>
        /// A mutable object is returned as is. An immutable one yields a new wrapper whose
        /// constructor defaults are discarded in favour of innerObj.ToMutable().
        /// </summary>
        public SystemNotification ToMutable()
        {
            if (!innerObj.Immutable) return this;
			
            return new SystemNotification()
            {
                innerObj = this.innerObj.ToMutable()
            };
        }
        public SystemNotification GetCopyFromCache()
        {
            // The new wrapper shares this inner object instead of copying it, so both see the same
            // state until one of them writes through a setter and swaps in a mutable inner.
            return new SystemNotification() { innerObj = this.innerObj };
        }

        public void CopyNavigationalProperties(object source)
        {
            var source_SystemNotification = source as SystemNotification;
            if (source_SystemNotification != null)
            {
            }
        }

        /// <summary>
        /// Works only on the immutable, cache-bound form, because it reads the ID lists that
        /// ToImmutable fills. It throws if the object is mutable or has no cache.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
                throw new System.Exception("Invalid operation. SyncRelatedCache for SystemNotification is only for cached objects.");
            if (_cache == null)
                throw new System.Exception("Object not in cache.");
			
            foreach (var m_custompropertiesId in innerObj.CustomPropertiesIds)
            {

                // IDs with no cached object are skipped. Any action other than Add or Delete
                // leaves the related objects unchanged.
                var m = _cache.Get<CustomPropertyValue>(m_custompropertiesId);
                if (m != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        // A custom property keeps a single parent ID, so Add sets it to this ID
                        // and Delete clears it to Guid.Empty.
                        m.SystemNotificationIdSetId(this.ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        m.SystemNotificationIdSetId(System.Guid.Empty);
                    }
                }
            }
            
            
            foreach (var m_reloadtasksId in innerObj.ReloadTasksIds)
            {

                var m = _cache.Get<ReloadTask>(m_reloadtasksId);
                if (m != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        // ReloadTask and User keep lists of notification IDs, so Add and Delete
                        // insert or remove this ID rather than overwrite a single value.
                        m.SystemNotificationsIdsAddId(this.ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        m.SystemNotificationsIdsDeleteId(this.ID);
                    }
                }
            }
            
            
            foreach (var m_targetusersId in innerObj.TargetUsersIds)
            {

                var m = _cache.Get<User>(m_targetusersId);
                if (m != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        m.SystemNotificationsIdsAddId(this.ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        m.SystemNotificationsIdsDeleteId(this.ID);
                    }
                }
            }
            

        }

        /// <summary>
        /// Keeps the cached custom property children in line with entityObject. Both entityObject
        /// and a non-null dbObject are cast to SystemNotification, and any other type throws
        /// InvalidCastException. References are not handled here.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            var obj = (SystemNotification)entityObject;

            switch (syncActionType)
            {
				case SyncActionType.Add:
                    foreach (var itemCustomProperties in obj.CustomProperties)
                    {
                        // Add inserts only the children whose ID is not already cached, so
                        // existing entries are not added twice.
                        if (cache.Get<CustomPropertyValue>(itemCustomProperties.ID) == null) cache.Add(itemCustomProperties);
                    }
					
					break;
				case SyncActionType.Update:
                    // Update writes every current child and then deletes the stored children that
                    // are missing from the new list. Example: the stored list holds A and B, the
                    // new list holds B and C; B and C are updated and A is deleted. With a null
                    // dbObject, nothing is deleted.
                    var existingIds = new List<Guid>();
                    foreach (var itemCustomProperties in obj.CustomProperties)
                    {
                        cache.Update(itemCustomProperties);
                        existingIds.Add(itemCustomProperties.ID);
                    }
					
                    if (dbObject != null)
                    {
                        foreach (var idToDeleteCustomProperties in ((SystemNotification)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                        {
                            cache.Delete<CustomPropertyValue>(idToDeleteCustomProperties);
                        }
                    }
					
                    break;
				case SyncActionType.Delete:
                    foreach (var itemCustomProperties in obj.CustomProperties)
                    {
                        // Delete removes only the children still present in the cache.
                        if (cache.Get<CustomPropertyValue>(itemCustomProperties.ID) != null) cache.Delete<CustomPropertyValue>(itemCustomProperties.ID);
                    }
					
					break;
			}
        }

        /// <summary>
        /// No property name is matched, so the result is Guid.Empty for every name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Lists custom properties and target users as type and ID pairs for security checks.
        /// Reload tasks are not included, and a null list simply adds nothing.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var relations = new List<Tuple<Type, Guid>>();
            if (this.CustomProperties != null) relations.AddRange(this.CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
            if (this.TargetUsers != null) relations.AddRange(this.TargetUsers.Select(x => new Tuple<Type, Guid>(typeof(User), x.ID)));
            return relations;
        }
		
		/// <summary>
		/// Produces a flat string map of this object's values. Null strings become empty strings,
		/// and each key is added once, so Dictionary.Add does not throw.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
        {
            var properties = new Dictionary<string, string>();
            properties.Add("ID", this.ID.ToString());
            // Example: a date of 1753-01-01 00:00:00 formats as 17530101T000000.000000. The T is
            // not a format specifier and is copied literally.
            properties.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
            properties.Add("Title", this.Title ?? string.Empty);
            properties.Add("Message", this.Message ?? string.Empty);
            properties.Add("Url", this.Url ?? string.Empty);
            properties.Add("TargetGroups", this.TargetGroupsString ?? string.Empty);
            properties.Add("TargetGroupsString", this.TargetGroupsString ?? string.Empty);
            properties.Add("LastTriggeredDate", this.LastTriggeredDate.ToString("yyyyMMddTHHmmss.ffffff"));
            return properties;
        }
		

        public override Guid GetSingleReferenceID(string referenceName)
        {
            switch (referenceName)
            {
            }
            return Guid.Empty;
        }
		

        public override void Init(bool initOptional)
        {

        }
		
        /// <summary>
        /// Equal only when the base comparison holds and Title, Message, Url and LastTriggeredDate
        /// all match, with two null strings counting as equal. The nested ifs fall through to false
        /// at the first mismatch.
        /// </summary>
        public override bool Equals(object obj) 
        {
            var source = obj as SystemNotification;
            if (source != null && base.Equals(source))
			{				
				
				if (this.Title == null ? source.Title == null : this.Title.Equals(source.Title))
                    if (this.Message == null ? source.Message == null : this.Message.Equals(source.Message))
                        if (this.Url == null ? source.Url == null : this.Url.Equals(source.Url))
                            if (this.LastTriggeredDate.Equals(source.LastTriggeredDate))
                        return true;
            }
			        return false;
        }

        /// <summary>
        /// Mixes in the same four fields that Equals compares, so equal objects hash alike.
        /// Multiplication binds tighter than XOR, so each field hash is multiplied by 397 before it
        /// is XORed in, and a null string contributes 0.
        /// </summary>
        public override int GetHashCode() 
        {
            var hashCode = base.GetHashCode();
            hashCode = hashCode ^ (this.Title != null ? this.Title.GetHashCode() : 0) * 397;
            hashCode = hashCode ^ (this.Message != null ? this.Message.GetHashCode() : 0) * 397;
            hashCode = hashCode ^ (this.Url != null ? this.Url.GetHashCode() : 0) * 397;
            hashCode = hashCode ^ this.LastTriggeredDate.GetHashCode() * 397;
            
			return hashCode;
		}
		
        /// <summary>
        /// Throws ArgumentNullException for a null validator. Otherwise the validator decides
        /// validity and fills brokenRules.
        /// </summary>
        public bool Validate(IValidator<SystemNotification> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }
            return validator.IsValid(this, operation, out brokenRules);
        }


        /// <summary>
        /// Identifies this object and then each custom property child. References are left
        /// untouched, and CustomProperties must not be null here or the loop throws.
        /// </summary>
        public override void Identify()
        {
            base.Identify();

            foreach (var obj in this.CustomProperties)
            {
                obj.Identify();
            }
        }

        /// <summary>
        /// Applies the same date and flag to this object and then to each custom property child, in
        /// that order.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var obj in this.CustomProperties)
            {
                obj.ModifyDate(modifyDate, modifyDateFlag);
            }
        }

        /// <summary>
        /// Stamps the user name on this object and then on each custom property child.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
            foreach (var obj in this.CustomProperties)
            {
                obj.ModifyUserName(modifiedByUserName);
            }
        }

        /// <summary>
        /// Every related property of this type is a list, so there is no single child or reference
        /// to set, and the call has no effect.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}
