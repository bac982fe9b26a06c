/*
 * Holds two size limits, a maximum file size and a maximum library size, together with the
 * standard audit fields and a list of custom property values, for one repository entity. All
 * property state lives in a wrapped inner object, and every setter creates that inner object if it
 * is null and swaps it for the result of its ToMutable before writing when it is flagged
 * immutable. ToImmutable builds the cached form, which keeps child ids in place of child objects,
 * and ToMutable and GetCopyFromCache wrap inner objects back into entities. SyncRelatedCache and
 * CacheChildRelation keep the cached children's links in step with the parent, while the
 * GetScalarCopy overloads copy the entity with depth counters that limit how far children are
 * followed.
 */
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.RulesEngine.Interfaces;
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
    [DataContract]
    [Resource(Name = "AppContentQuota", FullName = "AppContentQuota", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Update | SecurityActions.Read | SecurityActions.Delete))]
    public class AppContentQuota : AbstractRepositoryRootObject, ICopyable<AppContentQuota>, IValidatable<AppContentQuota>, ICustomPropertiesObject, ICustomPropertyResourceObject, IRebuildableEntity
    {
        /// <summary>
        /// Every property reads and writes through this inner object, so replacing it, as the
        /// setters and ToMutable do, changes the whole state of the wrapper at once.
        /// </summary>
        private InnerAppContentQuota innerObj;
        /// <summary>
        /// The cache reference is stored on the inner object, not on the wrapper, so wrappers that
        /// share one inner object also share its cache.
        /// </summary>
        private ICachedEntity _cache
        {
            get => innerObj._cache;
            set => innerObj._cache = value;
        }

        /// <summary>
        /// The property setters do not call this check; they take a mutable copy instead, so this
        /// is the only member here that rejects writes to an immutable object.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        [Key]
        [InCondensed]
        [DataMember(Name = "id")]
        [StandardProperty]
        public override Guid ID
        {
            // No null check is made here; every constructor assigns innerObj before any getter can
            // run.
            get
            {
                return innerObj.ID;
            }
            // Same write path as every setter below: create the inner object if missing, replace
            // an immutable one with its ToMutable result, then assign, so an immutable inner
            // object is not written through this wrapper.
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppContentQuota();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ID = value;
            }
        }

        [Required]
        [DataMember(Name = "createdDate")]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get
            {
                return innerObj.CreatedDate;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppContentQuota();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CreatedDate = value;
            }
        }

        [Required]
        [DataMember(Name = "modifiedDate")]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get
            {
                return innerObj.ModifiedDate;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppContentQuota();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedDate = value;
            }
        }

        [Required]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [StandardProperty]
        [DefaultValue("")]
        public override string ModifiedByUserName
        {
            get
            {
                return innerObj.ModifiedByUserName;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppContentQuota();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
        }


        /// <summary>
        /// Works directly on the inner object's id list, the list ToImmutable fills for the cached
        /// form, with no null or immutability step like the setters have.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            innerObj.CustomPropertiesIdsAddId(id);
        }

        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            innerObj.CustomPropertiesIdsDeleteId(id);
        }


        [Child]
        [DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get
            {
                return innerObj.CustomProperties;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppContentQuota();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CustomProperties = value;
            }
        }
        // Max Upload File Size
        [Required]
        [DataMember(Name = "maxFileSize")]
        [InCondensed]
        [DefaultValue(-1)]
        public virtual long MaxFileSize
        {
            get
            {
                return innerObj.MaxFileSize;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppContentQuota();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.MaxFileSize = value;
            }
        }
        //Max Library Size
        [Required]
        [DataMember(Name = "maxLibrarySize")]
        [InCondensed]
        [DefaultValue(-1)]
        public virtual long MaxLibrarySize
        {
            get
            {
                return innerObj.MaxLibrarySize;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppContentQuota();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.MaxLibrarySize = value;
            }
        }

        /// <summary>
        /// innerObj is created first so each setter below finds a mutable object and assigns
        /// directly; new Guid() gives Guid.Empty, not a freshly generated id.
        /// </summary>
        public AppContentQuota()
        {
            innerObj = new InnerAppContentQuota();
            this.ID = new Guid();
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.CustomProperties = new List<CustomPropertyValue>();
            this.MaxFileSize = -1;
            this.MaxLibrarySize = -1;

        }

        /// <summary>
        /// Chains through the boolean constructor with false, so defaults are set and no extra
        /// custom property is added before Copy fills the fields from repositoryObject.
        /// </summary>
        public AppContentQuota(IRepositoryObject repositoryObject) : this(false)
        {
            this.Copy((Object)repositoryObject, (Object)this);
        }

        /// <summary>
        /// Init is empty in this class, so the only extra work is adding one CustomPropertyValue
        /// built with the same flag when populateExtensively is true.
        /// </summary>
        public AppContentQuota(bool populateExtensively) : this()
        {
            this.Init(false);
            if (populateExtensively)
            {
                this.CustomProperties.Add(new CustomPropertyValue(populateExtensively));
            }
        }

        /// <summary>
        /// Passes this as the target, so the source's values are written into the current instance;
        /// true maps to depth -1 and false to depth 0 for both references and children.
        /// </summary>
        public void CopyFrom(AppContentQuota source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0,
                includeRefsAndChildren ? -1 : 0, this);
        }

        public AppContentQuota GetScalarCopy(bool includeStandardProperties = false,
            bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0,
                includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Each call starts a new ModelInstanceCache, so instances are not shared across separate
        /// copy calls.
        /// </summary>
        public AppContentQuota GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// The scalar limits are always copied, while ID, dates and user name are copied only when
        /// includeStandardProperties is true; otherwise the target keeps its own values.
        /// </summary>
        internal AppContentQuota GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, AppContentQuota target = null)
        {
            var copy = target ?? new AppContentQuota();
            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = this.CreatedDate;
                copy.ModifiedDate = this.ModifiedDate;
                copy.ModifiedByUserName = this.ModifiedByUserName;
            }

            copy.MaxFileSize = this.MaxFileSize;
            copy.MaxLibrarySize = this.MaxLibrarySize;

            // A childDepth of 0 yields null and so an empty list; otherwise each child is copied
            // with childDepth - 1. With childDepth 1 the children are copied and are passed 0, and
            // with -1 they are passed -2, which no decrement brings to 0, so the depth limit is
            // never reached.
            var customProperties = childDepth == 0 ? null : this.CustomProperties?.Select(x => x.GetScalarCopy(
                instanceCache,
                includeStandardProperties, refDepth, childDepth - 1, null)).ToList();
            copy.CustomProperties = customProperties ?? new List<CustomPropertyValue>();

            return copy;
        }

        /// <summary>
        /// Unlike GetScalarCopy, this fills a new list with this object's own CustomPropertyValue
        /// elements without calling GetScalarCopy on them, and it also copies Privileges.
        /// </summary>
        public AppContentQuota GetFullCopy()
        {
            var appContentQuota = new AppContentQuota()
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName
            };
            appContentQuota.CustomProperties.AddRange(this.CustomProperties);
            appContentQuota.MaxFileSize = this.MaxFileSize;
            appContentQuota.MaxLibrarySize = this.MaxLibrarySize;
            appContentQuota.Privileges = this.Privileges;

			return appContentQuota;
        }	
		
		/// <summary>
		/// An immutable object is returned as it is; otherwise a cache must come from the argument
		/// or from the object itself, or an exception is thrown.
		/// </summary>
		public AppContentQuota ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
            {
                return this;
            }

            if (cache == null && this._cache == null)
            {
                throw InMemoryMissingCacheObjectException("AppContentQuota");
            }

            // target's inner object is mutable at this point, so the setters used next assign
            // directly instead of taking a copy.
            var target = new AppContentQuota();
            target.innerObj = new InnerAppContentQuota();
            target.innerObj._cache = cache ?? _cache;
            target.ID = ID;
            target.CreatedDate = CreatedDate;
            target.ModifiedDate = ModifiedDate;
            target.ModifiedByUserName = ModifiedByUserName;

            // The immutable form keeps only the children's ids; the CustomProperty objects
            // themselves are not carried over.
            target.innerObj.CustomPropertiesIds = new List<Guid>();

            if (!innerObj.Immutable)
            {
                if (CustomProperties != null)
                {
                    target.innerObj.CustomPropertiesIds.AddRange(CustomProperties.Select(x => x.ID));
                }
            }
            else
            {
                target.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
            }

            target.innerObj.MaxFileSize = MaxFileSize;
            target.innerObj.MaxLibrarySize = MaxLibrarySize;

            // The flag is set only after every field is written, because the setters above would
            // otherwise swap the inner object for its ToMutable result.
            target.innerObj.Immutable = true;


            return target;
        }

        /// <summary>
        /// Leaves an immutable original untouched and returns a new wrapper around the inner
        /// object's ToMutable result.
        /// </summary>
        public AppContentQuota ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }

            return new AppContentQuota { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// The new wrapper shares this inner object and therefore its cache; when that inner object
        /// is immutable, the setters' copy step keeps writes through either wrapper from reaching
        /// it.
        /// </summary>
        public AppContentQuota GetCopyFromCache()
        {
            return new AppContentQuota {innerObj = innerObj};
        }

        /// <summary>
        /// Only a null check and a cast are done; a source that is not an AppContentQuota makes the
        /// cast throw InvalidCastException.
        /// </summary>
        public void CopyNavigationalProperties(Object source)
        {
            if (source == null)
            {
                return;
            }
            AppContentQuota sourceAppContentQuota = (AppContentQuota)source;

        }

        /// <summary>
        /// Only valid on an immutable, cached object. Each child id found in the cache gets its
        /// back reference set to this ID on Add or cleared to Guid.Empty on Delete; ids missing
        /// from the cache and other action types are ignored.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for AppContentQuota is only for cached objects.");
            }

            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }

            foreach (var id in innerObj.CustomPropertiesIds)
            {
                var child = _cache.Get<CustomPropertyValue>(id);
                if (child != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        child.AppContentQuotaIdSetId(this.ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        child.AppContentQuotaIdSetId(Guid.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Acts on entityObject, not on this instance, and uses the children of the passed object.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            var appContentQuota = (AppContentQuota)entityObject;
            switch (syncActionType)
            {
                case SyncActionType.Add:
                    foreach (var child in appContentQuota.CustomProperties)
                    {
                        // if not cached, add them
                        if (cache.Get<CustomPropertyValue>(child.ID) == null)
                        {
                            cache.Add(child);
                        }
                    }
                    break;

                case SyncActionType.Update:
                    // Example: if dbObject has children A and B and the entity now has B and C,
                    // then B and C are updated in the cache and A is deleted from it.
                    var existingIds = new List<Guid>();

                    //cache.Update related objects
                    foreach (var child in appContentQuota.CustomProperties)
                    {
                        cache.Update(child);
                        existingIds.Add(child.ID);
                    }

                    // deleted the ones removed
                    if (dbObject != null)
                    {
                        var deleted = ((AppContentQuota)dbObject).CustomProperties
                            .Where(x => !existingIds.Contains(x.ID))
                            .Select(x => x.ID)
                            .ToList();

                        foreach (var id in deleted)
                        {
                            cache.Delete<CustomPropertyValue>(id);
                        }
                    }

                    break;

                case SyncActionType.Delete:
                    foreach (var child in appContentQuota.CustomProperties)
                    {
                        // if cached, delete it
                        if (cache.Get<CustomPropertyValue>(child.ID) != null)
                        {
                            cache.Delete<CustomPropertyValue>(child.ID);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// No single related object is exposed, so every property name yields Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(String propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Lists each child as a pair of its type and its ID; with a null list the result is empty.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var securityRelatedEntities = new List<Tuple<Type, Guid>>();

            if (this.CustomProperties != null)
            {
                securityRelatedEntities.AddRange(this.CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
            }

            return securityRelatedEntities;
        }

        /// <summary>
        /// Dates use a fixed pattern with six fractional-second digits, a null user name becomes an
        /// empty string, and the limits are written as plain integers, so -1 becomes "-1".
        /// </summary>
        public override IDictionary<String, String> GetPropertyValues()
        {
            var dict = new Dictionary<String, String>();

            dict.Add("ID", ID.ToString());
            dict.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dict.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dict.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty );
            dict.Add("MaxFileSize", MaxFileSize.ToString() );
            dict.Add("MaxLibrarySize", MaxLibrarySize.ToString() );

            return dict;
        }

        public override Guid GetSingleReferenceID(String referenceName)
        {
            return Guid.Empty;
        }

        public override void Init(Boolean initOptional)
        {
        }

        /// <summary>
        /// Besides the base comparison, only the two limits are compared; custom properties do not
        /// affect equality.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            AppContentQuota appContentQuota = obj as AppContentQuota;
            if (appContentQuota != null)
            {
                if (base.Equals((Object)appContentQuota))
                {
                    if (MaxFileSize.Equals(appContentQuota.MaxFileSize) && MaxLibrarySize.Equals(appContentQuota.MaxLibrarySize))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override Int32 GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this is base ^ (MaxFileSize hash * 397) ^
            // (MaxLibrarySize hash * 397). When both limits are equal, for example both -1, the
            // two products are identical and cancel, leaving just the base hash.
            return base.GetHashCode() ^ MaxFileSize.GetHashCode() * 397 ^ MaxLibrarySize.GetHashCode() * 397;
        }

        #region IValidatable Members

        /// <summary>
        /// A null validator throws; otherwise the result and the broken rules come straight from
        /// validator.IsValid.
        /// </summary>
        public Boolean Validate(IValidator<AppContentQuota> validator,
            ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
            {
                throw new System.ArgumentNullException("validator");
            }

            return validator.IsValid(this, operation, out brokenRules);
        }
        #endregion

		#region Other
		/// <summary>
		/// The base class acts on this object first, then each custom property is identified the
		/// same way; the ModifyDate and ModifyUserName overrides below follow the same order.
		/// </summary>
		public override void Identify()
        {
            base.Identify();

            foreach (var obj in this.CustomProperties)
            {
                obj.Identify();
            }
        }

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);

            foreach (var obj in this.CustomProperties)
            {
                obj.ModifyDate(modifyDate, modifyDateFlag);
            }
        }

        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);

            foreach (var obj in this.CustomProperties)
            {
                obj.ModifyUserName(modifiedByUserName);
            }
        }

        /// <summary>
        /// There is no single child or reference property to set, so nothing is done for any
        /// propertyName.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }


        #endregion
    }
}
