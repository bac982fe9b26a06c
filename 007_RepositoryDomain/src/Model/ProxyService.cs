/*
 * Defines a repository entity whose public properties are a thin wrapper over a private inner
 * state object, which can switch between a mutable form and an immutable, cache-backed form. Every
 * property setter follows copy-on-write: it creates the inner object if it is missing and, if the
 * inner object is immutable, swaps in a mutable version before writing. ToImmutable turns object
 * references into ID lists tied to an ICachedEntity. SyncRelatedCache and CacheChildRelation then
 * keep back-links and child entries in that cache consistent. The copy methods limit how deep
 * references and children are cloned through refDepth and childDepth counters, while Identify,
 * ModifyDate and ModifyUserName push changes down to the children.
 */
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Children (CustomProperties, Settings) are copied with childDepth and mirrored into the cache
    /// by CacheChildRelation. References (ServerNodeConfiguration, Tags) are copied with refDepth
    /// and only linked by ID in the cache. ProxyServiceCertificates is navigational and is left out
    /// of scalar copies.
    /// </summary>
    [DataContract]
    [Resource(Name = "ProxyService", FullName = "ProxyService", Operations = (Operations)65530)]
    [AllowedSecurityActions(15L)]
    public class ProxyService : AbstractRepositoryRootObject
        , ICopyable<ProxyService>
        , IValidatable<ProxyService>
        , ICustomPropertiesObject
        , ICustomPropertyResourceObject
        , IRebuildableEntity
    {
        #region Properties
        #region Common
        /// <summary>
        /// Holds all property state. When it is immutable it is replaced rather than edited, so
        /// another wrapper sharing the old instance (see GetCopyFromCache) does not see writes made
        /// through this one.
        /// </summary>
        private InnerProxyService innerObj;
        /// <summary>
        /// Routes the cache reference through the inner object so that it travels with it; reading
        /// it needs innerObj to be non-null.
        /// </summary>
        private ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }

        /// <summary>
        /// Lets callers fail fast on an immutable instance; the property setters do not call it and
        /// switch to a mutable copy instead.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }
        #endregion
        #region ID
        /// <summary>
        /// Unique identifier for the object.
        /// </summary>
        [Key]
        [StandardProperty]
        [InCondensedAttribute]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            get { return innerObj.ID; }
            set 
            {
                // The null check lets a setter run on an instance whose constructor did not run,
                // such as one produced by data-contract deserialization, which skips constructors.
                if (innerObj == null)
                {
                    innerObj = new Model.InnerProxyService();
                }
                // Copy-on-write: an immutable inner object is exchanged for the result of its
                // ToMutable before the write, so the immutable instance itself is never changed
                // through this setter.
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ID = value;
            }
        }
        #endregion
        #region CreatedDate
        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new Model.InnerProxyService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CreatedDate = value;
            }
        }
        #endregion
        #region ModifiedDate
        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new Model.InnerProxyService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedDate = value;
            }
        }
        #endregion
        #region ModifiedByUserName
        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set 
            {
                if (innerObj == null)
                {
                    innerObj = new Model.InnerProxyService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }
        #endregion
        #region CustomPropertiesIds
        /// <summary>
        /// Edits the inner ID list directly, with no immutability check and no copy-on-write,
        /// unlike the property setters.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            innerObj.CustomPropertiesIdsAddId(id);
        }

        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            innerObj.CustomPropertiesIdsDeleteId(id);
        }
        #endregion
        #region CustomProperties
        [Child]
        [DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get { return innerObj.CustomProperties; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new Model.InnerProxyService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CustomProperties = value;
            }
        }
        #endregion
        #region SettingsId
        /// <summary>
        /// Like the list ID helpers, this writes the single ID on the inner object as it stands,
        /// immutable or not.
        /// </summary>
        public void SettingsIdSetId(Guid id)
        {
            innerObj.SettingsIdSetId(id);
        }
        #endregion
        #region Settings
        [Child]
        [DataMember(Name = "settings")]
        public virtual ProxyServiceSettings Settings
        {
            get { return innerObj.Settings; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new Model.InnerProxyService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Settings = value;
            }
        }
        #endregion
        #region ServerNodeConfigurationId
        public void ServerNodeConfigurationIdSetId(Guid id)
        {
            innerObj.ServerNodeConfigurationIdSetId(id);
        }
        #endregion
        #region ServerNodeConfiguration
        [Reference]
        [DataMember(Name = "serverNodeConfiguration")]
        public virtual ServerNodeConfiguration ServerNodeConfiguration
        {
            get { return innerObj.ServerNodeConfiguration; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new Model.InnerProxyService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ServerNodeConfiguration = value;
            }
        }
        #endregion
        #region TagsIds
        public void TagsIdsAddId(Guid id)
        {
            innerObj.TagsIdsAddId(id);
        }

        public void TagsIdsDeleteId(Guid id)
        {
            innerObj.TagsIdsDeleteId(id);
        }
        #endregion
        #region Tags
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
                    innerObj = new Model.InnerProxyService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Tags = value;
            }
        }
        #endregion
        #region ProxyServiceCertificates
        /// <summary>
        /// Never carried over by GetScalarCopy, and turned into IDs by ToImmutable only when
        /// includeNavigational is true.
        /// </summary>
        [Navigational]
        public virtual List<ProxyServiceCertificate> ProxyServiceCertificates 
        { 
            get { return innerObj.ProxyServiceCertificates; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new Model.InnerProxyService();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ProxyServiceCertificates = value;
            }
        }
        #endregion
        #region ProxyServiceCertificatesIds
        public void ProxyServiceCertificatesIdsAddId(Guid id)
        {
            innerObj.ProxyServiceCertificatesIdsAddId(id);
        }

        public void ProxyServiceCertificatesIdsDeleteId(Guid id)
        {
            innerObj.ProxyServiceCertificatesIdsDeleteId(id);
        }
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Settings and ServerNodeConfiguration are not set here; only the boolean constructor
        /// calls Init, which creates Settings.
        /// </summary>
        public ProxyService()
        {
            innerObj = new Model.InnerProxyService();
            this.ID = Guid.Empty;
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            // The lists start empty rather than null, so code that appends to or enumerates them,
            // such as GetFullCopy and Identify, can run on a fresh instance.
            CustomProperties = new List<CustomPropertyValue>();
            Tags = new List<Tag>();
            ProxyServiceCertificates = new List<ProxyServiceCertificate>();
        }

        /// <summary>
        /// Runs the boolean constructor with false, so Settings already exists before Copy fills
        /// the instance from repositoryObject.
        /// </summary>
        public ProxyService(IRepositoryObject repositoryObject)
            : this(false)
        {
            this.Copy(repositoryObject, this);
        }

        /// <summary>
        /// With populateExtensively it adds one child custom property, a new
        /// ServerNodeConfiguration and one Tag, on top of the Settings that Init(false) always
        /// creates. The flag is also passed on to the CustomPropertyValue constructor.
        /// </summary>
        public ProxyService(bool populateExtensively)
            : this()
        {
            Init(false);
            if (populateExtensively)
            {
                this.CustomProperties.Add(new CustomPropertyValue(populateExtensively));
                this.ServerNodeConfiguration = new ServerNodeConfiguration();
                this.Tags.Add(new Tag());
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Copies into this instance. A true includeRefsAndChildren maps to depth -1, which keeps
        /// decrementing and never reaches 0, so references and children are copied at every level;
        /// false maps to 0 and clears them. Example: CopyFrom(src) with both flags false keeps this
        /// ID and dates, sets Settings and ServerNodeConfiguration to null and leaves every list
        /// empty.
        /// </summary>
        public void CopyFrom(ProxyService source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// The public overloads start each copy with a new ModelInstanceCache; only the internal
        /// overload can share one across calls.
        /// </summary>
        public ProxyService GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public ProxyService GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// A reference copy passes refDepth - 1 and keeps childDepth; a child copy passes
        /// childDepth - 1 and keeps refDepth. A value of 0 stops that branch. Example with refDepth
        /// 1 and childDepth 0: ServerNodeConfiguration is copied with refDepth 0, so its own
        /// references are not copied, and Settings becomes null. The same instanceCache is handed
        /// to every nested call, and target lets CopyFrom write into an existing object.
        /// </summary>
        internal ProxyService GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ProxyService target = null)
        {
            var destination = target ?? new ProxyService();

            // Without includeStandardProperties the destination keeps its own ID, dates and user
            // name; for a new object these are the constructor defaults.
            if (includeStandardProperties)
            {
                destination.ID = this.ID;
                destination.CreatedDate = this.CreatedDate;
                destination.ModifiedDate = this.ModifiedDate;
                destination.ModifiedByUserName = this.ModifiedByUserName;
            }
            
            destination.ServerNodeConfiguration = refDepth != 0 ? instanceCache.GetOrAdd(this.ServerNodeConfiguration, dst => this.ServerNodeConfiguration?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;

            // A depth of 0 or a null source list gives an empty list rather than null, so the
            // destination lists are never null after a scalar copy.
            destination.Tags = (refDepth == 0 ? null : this.Tags?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList()) ?? new List<Tag> {};

            destination.CustomProperties = (childDepth == 0 ? null : this.CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList()) ?? new List<CustomPropertyValue> {};
           
            // Unlike the lists, a single child or reference becomes null when its depth is 0, even
            // on an existing target.
            destination.Settings = childDepth != 0 ? this.Settings?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1) : null;

            // Certificates are never copied; the destination always gets a fresh empty list,
            // including an existing target passed in by CopyFrom.
            destination.ProxyServiceCertificates = new List<ProxyServiceCertificate> { };

            return destination;
        }

        /// <summary>
        /// Shallow copy. CustomProperties and Tags get new lists holding the same element objects,
        /// while Settings, ServerNodeConfiguration and the ProxyServiceCertificates list itself are
        /// shared with this instance, and Privileges is carried over. An edit to any shared object
        /// or to the certificates list shows up in both instances.
        /// </summary>
        public ProxyService GetFullCopy()
        {
            var result = new ProxyService()
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
            };
            result.CustomProperties.AddRange(this.CustomProperties);
            result.Settings = this.Settings;
            result.ServerNodeConfiguration = this.ServerNodeConfiguration;
            result.Tags.AddRange(this.Tags);
            result.ProxyServiceCertificates = this.ProxyServiceCertificates;
            result.Privileges = this.Privileges;
            return result;
        }

        /// <summary>
        /// Builds a separate immutable wrapper in which children and references are kept only as
        /// IDs, and leaves this instance unchanged. The cache argument takes precedence over the
        /// one already attached, and at least one of the two must be non-null or an exception is
        /// thrown.
        /// </summary>
        public ProxyService ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
            {
                // already immutable:
                return this;
            }

            if (cache == null && this._cache == null)
            {
                throw InMemoryMissingCacheObjectException("ProxyService");
            }

            ProxyService immutableEntity = new ProxyService();
            immutableEntity.innerObj = new Model.InnerProxyService();
            immutableEntity.innerObj._cache = cache != null ? cache : this._cache;
            immutableEntity.ID = this.ID;
            immutableEntity.CreatedDate = this.CreatedDate;
            immutableEntity.ModifiedDate = this.ModifiedDate;
            immutableEntity.ModifiedByUserName = this.ModifiedByUserName;
            // Each relation is flattened to IDs in a newly created list, so the immutable object
            // never shares an ID list with this one.
            immutableEntity.innerObj.CustomPropertiesIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (this.CustomProperties != null)
                {
                    immutableEntity.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID));
                }
            }
            else
            {
                immutableEntity.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
            }
            if (!innerObj.Immutable)
            {
                // A null Settings leaves SettingsId at the new inner object's default value;
                // ServerNodeConfigurationId below behaves the same way.
                if (this.Settings != null)
                {
                    immutableEntity.innerObj.SettingsId = this.Settings.ID;
                }
            }
            else
            {
                immutableEntity.innerObj.SettingsId = innerObj.SettingsId;
            }
            if (!innerObj.Immutable)
            {
                if (this.ServerNodeConfiguration != null)
                {
                    immutableEntity.innerObj.ServerNodeConfigurationId = this.ServerNodeConfiguration.ID;
                }
            }
            else
            {
                immutableEntity.innerObj.ServerNodeConfigurationId = innerObj.ServerNodeConfigurationId;
            }
            immutableEntity.innerObj.TagsIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (this.Tags != null)
                {
                    immutableEntity.innerObj.TagsIds.AddRange(this.Tags.Select(x => x.ID));
                }
            }
            else
            {
                immutableEntity.innerObj.TagsIds.AddRange(innerObj.TagsIds);
            }
            // The certificate ID list is always created, so with includeNavigational false the
            // result has an empty list rather than a null one.
            immutableEntity.innerObj.ProxyServiceCertificatesIds = new List<Guid>();
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    if (this.ProxyServiceCertificates != null)
                    {
                        immutableEntity.innerObj.ProxyServiceCertificatesIds.AddRange(this.ProxyServiceCertificates.Select(x => x.ID));
                    }
                }
                else
                {
                    immutableEntity.innerObj.ProxyServiceCertificatesIds.AddRange(innerObj.ProxyServiceCertificatesIds);
                }
            }
            
            // This must come after every write above. The setters swap an immutable inner object
            // for a mutable one, so setting the flag earlier would make the ID and date
            // assignments land on a different inner object.
            immutableEntity.innerObj.Immutable = true;
            return immutableEntity;
        }

        /// <summary>
        /// Returns this when it is already mutable, so callers cannot rely on getting a distinct
        /// object. Otherwise it wraps the mutable version of the inner object and leaves this
        /// wrapper pointing at the immutable one.
        /// </summary>
        public ProxyService ToMutable()
        {
            if (!innerObj.Immutable)
            {
                // already mutable:
                return this;
            }

            return new ProxyService { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// Creates a second wrapper around the same inner object. While that inner object is
        /// immutable, a setter on either wrapper replaces only its own innerObj, so the other
        /// wrapper is unaffected; once it is mutable, both wrappers see each other's writes.
        /// </summary>
        public ProxyService GetCopyFromCache()
        {
            return new ProxyService { innerObj = innerObj };
        }
		
		/// <summary>
		/// Takes the source certificate list by reference, not as a copy. A null source is ignored,
		/// and a source that is not a ProxyService throws InvalidCastException.
		/// </summary>
		public void CopyNavigationalProperties(object source)
        {
            if(source != null) 
            {
                ProxyService sourceObject = (ProxyService)source;
                ProxyServiceCertificates = sourceObject.ProxyServiceCertificates;
            }
        }

        /// <summary>
        /// Updates the back-links that related cached objects keep to this entity, using the stored
        /// ID lists of an immutable instance. Add points them at this.ID and Delete clears or
        /// removes it; any other action type changes nothing, and IDs missing from the cache are
        /// skipped. Certificates are not touched.
        /// </summary>
        public void SyncRelatedCache(Model.Interfaces.SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for ProxyService is only for cached objects.");
            }

            // An immutable instance is expected to be attached to a cache, which ToImmutable
            // ensures by requiring one.
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }

            // Each child custom property holds a single parent ID, so Add sets it to this.ID and
            // Delete resets it to Guid.Empty; Settings below works the same way.
            foreach (Guid id in innerObj.CustomPropertiesIds)
            {
                CustomPropertyValue objectToSet = _cache.Get<CustomPropertyValue>(id);
                if (objectToSet != null)
                {
                    if (syncActionType == Model.Interfaces.SyncActionType.Add)
                    {
                        objectToSet.ProxyServiceIdSetId(this.ID);
                    }
                    else if (syncActionType == Model.Interfaces.SyncActionType.Delete)
                    {
                        objectToSet.ProxyServiceIdSetId(Guid.Empty);
                    }
                }
            }
            
            {
                ProxyServiceSettings objectToSet = _cache.Get<ProxyServiceSettings>(innerObj.SettingsId);
                if (objectToSet != null)
                {
                    if (syncActionType == Model.Interfaces.SyncActionType.Add)
                    {
                        objectToSet.ProxyServiceIdSetId(this.ID);
                    }
                    else if (syncActionType == Model.Interfaces.SyncActionType.Delete)
                    {
                        objectToSet.ProxyServiceIdSetId(Guid.Empty);
                    }
                }
            }
            
            {
                // A reference can be shared by many proxy services and keeps a list of their IDs,
                // so this ID is added to or removed from that list rather than overwriting it;
                // Tags below work the same way.
                ServerNodeConfiguration objectToSet = _cache.Get<ServerNodeConfiguration>(innerObj.ServerNodeConfigurationId);
                if (objectToSet != null)
                {
                    if (syncActionType == Model.Interfaces.SyncActionType.Add)
                    {
                        objectToSet.ProxyServicesIdsAddId(this.ID);
                    }
                    else if (syncActionType == Model.Interfaces.SyncActionType.Delete)
                    {
                        objectToSet.ProxyServicesIdsDeleteId(this.ID);
                    }
                }
            }
            
            foreach (Guid id in innerObj.TagsIds)
            {
                Tag objectToSet = _cache.Get<Tag>(id);
                if (objectToSet != null)
                {
                    if (syncActionType == Model.Interfaces.SyncActionType.Add)
                    {
                        objectToSet.ProxyServicesIdsAddId(this.ID);
                    }
                    else if (syncActionType == Model.Interfaces.SyncActionType.Delete)
                    {
                        objectToSet.ProxyServicesIdsDeleteId(this.ID);
                    }
                }
            }
            

        }

        /// <summary>
        /// Works on entityObject, not on this, and mirrors only the children (CustomProperties and
        /// Settings) into the cache; references are left alone. When dbObject is given, it supplies
        /// the earlier child list and is used only on Update.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            var proxyService = (ProxyService)entityObject;

            if (syncActionType == SyncActionType.Add)
            {
                
                // A child already present in the cache is not added a second time.
                foreach (CustomPropertyValue child in proxyService.CustomProperties)
                {
                    if (cache.Get<CustomPropertyValue>(child.ID) == null)
                   {
                      cache.Add<CustomPropertyValue>(child);
                   }
                }
                
            }
            else if (syncActionType == SyncActionType.Update)
            {
                
                // Example: if dbObject had children A and B and entityObject has B and C, then B
                // and C are updated and A is deleted from the cache. Without dbObject, removed
                // children stay cached.
                var existingIds = new List<Guid>();
                foreach (CustomPropertyValue child in proxyService.CustomProperties)
                {
                    // Custom properties are updated without first checking the cache, whereas
                    // Settings below is updated only if it is already cached.
                    cache.Update<CustomPropertyValue>(child);
                    existingIds.Add(child.ID);
                }
                if (dbObject != null)
                {
                    // delete removed children
                    foreach (var idToDelete in ((ProxyService)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                    {
                        cache.Delete<CustomPropertyValue>(idToDelete);
                    }
                }
                
            }
            else if (syncActionType == SyncActionType.Delete)
            {
                
                foreach (CustomPropertyValue child in proxyService.CustomProperties)
                {
                    if (cache.Get<CustomPropertyValue>(child.ID) != null)
                    {
                       cache.Delete<CustomPropertyValue>(child.ID);
                    }
                }
                
            }
            
            // Settings is a single child. It is added only when absent, updated only when present
            // and deleted only when present, and a null Settings is skipped in every case.
            if (syncActionType == SyncActionType.Add)
            {
                if (proxyService.Settings != null)
                {
                    if (cache.Get<ProxyServiceSettings>(proxyService.Settings.ID) == null)
                    {
                       cache.Add<ProxyServiceSettings>(proxyService.Settings);
                    }
                }
            }
            else if (syncActionType == SyncActionType.Update)
            {
                if (proxyService.Settings != null)
                {
                    if (cache.Get<ProxyServiceSettings>(proxyService.Settings.ID) != null)
                    {
                        cache.Update<ProxyServiceSettings>(proxyService.Settings);
                    }
                    
                }
            }
            else if (syncActionType == SyncActionType.Delete)
            {
                if (proxyService.Settings != null)
                {
                    if (cache.Get<ProxyServiceSettings>(proxyService.Settings.ID) != null)
                    {
                        cache.Delete<ProxyServiceSettings>(proxyService.Settings.ID);
                    }
                    
                }
            }
            

        }
        
        /// <summary>
        /// Matches the name exactly (case-sensitive). It returns Guid.Empty for an unset relation
        /// or any other name, including list relations such as Tags.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                case "Settings":
                    if (this.Settings != null)
                    {
                        return this.Settings.ID;
                    }
                    break;
				case "ServerNodeConfiguration":
                    if (this.ServerNodeConfiguration != null)
                    {
                        return this.ServerNodeConfiguration.ID;
                    }
                    break;
			}
            
            return Guid.Empty;
        }

        /// <summary>
        /// Only child custom properties are reported; Settings, the references and the certificates
        /// are not included.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            List<Tuple<Type, Guid>> relatedEntities = new List<Tuple<Type, Guid>>();
            if (this.CustomProperties != null)
            {
                relatedEntities.AddRange(this.CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
            }
            return relatedEntities;
        }

        /// <summary>
        /// Flattens scalar values to strings. Dates use the pattern yyyyMMddTHHmmss.ffffff, where T
        /// is a literal, so the fixed-width text sorts in time order to the microsecond. A null
        /// user name or a missing ServerNodeConfiguration becomes an empty string.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            Dictionary<string, string> propertyValues = new Dictionary<string, string>();
            
            propertyValues.Add("ID", ID.ToString());
            propertyValues.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValues.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValues.Add("ModifiedByUserName", ModifiedByUserName == null ? string.Empty : ModifiedByUserName);
            propertyValues.Add("ServerNodeConfiguration.ID", (this.ServerNodeConfiguration != null ? this.ServerNodeConfiguration.ID.ToString() : string.Empty));
                    
            return propertyValues;
        }

        /// <summary>
        /// Gives the same result as GetRelatedObjectID using ordinal string comparison; a null
        /// referenceName throws NullReferenceException.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals("Settings"))
            {
                if (this.Settings != null)
                {
                    return this.Settings.ID;
                }
            }
            if (referenceName.Equals("ServerNodeConfiguration"))
            {
                if (this.ServerNodeConfiguration != null)
                {
                    return this.ServerNodeConfiguration.ID;
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Always replaces Settings with a new ProxyServiceSettings(false), whatever the value of
        /// initOptional, and discards any existing Settings.
        /// </summary>
        public override void Init(bool initOptional)
        {

            this.Settings = new ProxyServiceSettings(false);
        }

        /// <summary>
        /// Rejects any object that is not a ProxyService and then applies the base class rules;
        /// GetHashCode also defers to the base, so objects that compare equal hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            ProxyService objectToCompare = obj as ProxyService;
            if (objectToCompare == null)
            {
                return false;
            }
            return base.Equals(objectToCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Throws ArgumentNullException for a null validator; otherwise the validator alone decides
        /// the result and sets brokenRules for the given operation.
        /// </summary>
        public bool Validate(IValidator<ProxyService> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null) throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }

        #region Identify

        /// <summary>
        /// The base call runs first so that this.ID is final before Settings copies it, giving the
        /// settings object its parent's ID. Settings is dereferenced without a null check, so it
        /// must be set first, as Init does.
        /// </summary>
        public override void Identify()
        {
            base.Identify();

            foreach (CustomPropertyValue child in CustomProperties)
            {
                child.Identify();
            }

            Settings.ID = this.ID;
            Settings.Identify();
            
        }
        #endregion

        #region ModifyDate

        /// <summary>
        /// Passes the same date and flag to every child custom property and to Settings, but not to
        /// references such as ServerNodeConfiguration or Tags; Settings must be non-null here.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, Model.ModifyDateFlag modifyDateFlag = Model.ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);

            foreach (CustomPropertyValue child in CustomProperties)
            {
                child.ModifyDate(modifyDate, modifyDateFlag);
            }

            Settings.ModifyDate(modifyDate, modifyDateFlag);
            
        }
        #endregion

        #region ModifyUserName

        /// <summary>
        /// Uses the same propagation as ModifyDate, applied to the modifying user's name.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);

            foreach (CustomPropertyValue child in CustomProperties)
            {
                child.ModifyUserName(modifiedByUserName);
            }

            Settings.ModifyUserName(modifiedByUserName);
            
        }
        #endregion


        /// <summary>
        /// Property names are lowercased with the invariant culture so that matching ignores case;
        /// for example, "Settings" and "SETTINGS" both set Settings. Unknown names are ignored, and
        /// a value of the wrong type throws InvalidCastException. Assignment goes through the
        /// setters, so an immutable inner object is replaced first.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            switch (propertyName)
            {
                case "settings":
                    this.Settings = (ProxyServiceSettings)singleChildOrRef;
                    break;
                case "servernodeconfiguration":
                    this.ServerNodeConfiguration = (ServerNodeConfiguration)singleChildOrRef;
                    break;
            }
        }
        #endregion
    }
}
