/*
 * Defines the OdagLink repository entity as a thin wrapper around an InnerOdagLink that holds
 * every field value, so one wrapper type can act as either a mutable object or a cached immutable
 * snapshot. Each property setter creates the inner object if needed and, when the current inner
 * object is immutable, swaps in a mutable copy before writing, so edits never land on a shared
 * cached instance. ToImmutable builds a cache-bound snapshot that keeps Owner, TemplateApp and
 * ModelGroups as IDs, and SyncRelatedCache then keeps the cached model groups' back-links in step
 * with that ID list. Depth-limited and full copy helpers, scalar-only equality, security reference
 * lookups and a flat string map for JSON filtering complete the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System.ComponentModel.DataAnnotations;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework.Attributes;
using System.ComponentModel;
using System.Globalization;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Serialized as a DataContract, so only members marked DataMember travel over the wire, under
    /// the lower-camel names given in their attributes.
    /// </summary>
    [DataContract]
    [Resource(Name = "OdagLink", FullName = "OdagLink", Operations = Operations.All)]
    [AllowedSecurityActions(79L)]
    public class OdagLink : AbstractRepositoryRootObject, ICopyable<OdagLink>, IValidatable<OdagLink>, IOwnedObject, IOwnedResourceObject, IRebuildableEntity
    {
        /// <summary>
        /// Holds all of the entity's state; the wrapper keeps no field values of its own. Several
        /// wrappers can share one inner object (see GetCopyFromCache), which is why setters copy it
        /// before writing when it is immutable.
        /// </summary>
        private InnerOdagLink innerObj;

        /// <summary>
        /// Proxied to the inner object, so the cache is always read from whichever inner object the
        /// wrapper currently holds.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Explicit guard for callers that must refuse edits; the property setters never call it
        /// and instead switch to a mutable copy of the inner object.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }


        /// <summary>
        /// Unique identifier for the domain entity
        /// </summary> 
        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override System.Guid ID 
        {
            get { return innerObj.ID; }
            set
            {
                // Copy-on-write pattern repeated by every setter below: create the inner object if
                // absent, and if it is immutable replace it with innerObj.ToMutable() so the write
                // goes to a private copy while the cached instance, possibly shared with other
                // wrappers, stays unchanged.
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ID = value;
            }
        }



        /// <summary>
        /// A creation timestamp
        /// </summary> 
        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [System.ComponentModel.DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime CreatedDate 
        {
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.CreatedDate = value;
            }
        }
        



        /// <summary>
        /// A modification timestamp
        /// </summary> 
        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [System.ComponentModel.DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime ModifiedDate 
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ModifiedDate = value;
            }
        }



        /// <summary>
        /// The provisioning user name of the user that modified the domain entity
        /// </summary> 
        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [System.ComponentModel.DefaultValue("")]
        public override string ModifiedByUserName 
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ModifiedByUserName = value;
            }
        }



        /// <summary>
        /// Writes the owner ID straight into the inner object with no immutability check or copy,
        /// unlike the Owner setter, so on a wrapper that shares a cached inner object the change is
        /// seen through every wrapper holding it.
        /// </summary>
        public void OwnerIdSetId(Guid id)
        {
            innerObj.OwnerIdSetId(id);
        }

        /// <summary>
        /// User that owns the object
        /// </summary> 
        [Reference]
        [InCondensed]
        [SecurityAccessible]
        [DataMember(Name = "owner")]
        public virtual User Owner 
        {
            get { return innerObj.Owner; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Owner = value;
            }
        }



        /// <summary>
        /// The name of the OdagLink
        /// </summary> 
        [Required]
        [InCondensed]
        [SecurityAccessible]
        [MaxLength(255)]
        [DataMember(Name = "name")]
        [System.ComponentModel.DefaultValue("")]
        public virtual string Name 
        {
            get { return innerObj.Name; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Name = value;
            }
        }




        /// <summary>
        /// Is the link generating a view
        /// </summary> 
        [IsOptional]
        [InCondensed]
        [DataMember(Name = "isView")]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool IsView 
        {
            get { return innerObj.IsView; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.IsView = value;
            }
        }



        /// <summary>
        /// Same direct path as OwnerIdSetId, for the template app reference: no copy-on-write is
        /// applied.
        /// </summary>
        public void TemplateAppIdSetId(Guid id)
        {
            innerObj.TemplateAppIdSetId(id);
        }

        /// <summary>
        /// TemplateApp reference
        /// </summary> 
        [Reference]
        [IsOptional]
        [InCondensed]
        [SecurityAccessible]
        [DataMember(Name = "templateApp")]
        public virtual App TemplateApp 
        {
            get { return innerObj.TemplateApp; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.TemplateApp = value;
            }
        }




        /// <summary>
        /// The name of the template app when the object was last saved
        /// </summary> 
        [IsOptional]
        [InCondensed]
        [MaxLength(255)]
        [DataMember(Name = "templateAppOrigName")]
        [System.ComponentModel.DefaultValue("")]
        public virtual string TemplateAppOrigName 
        {
            get { return innerObj.TemplateAppOrigName; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.TemplateAppOrigName = value;
            }
        }




        /// <summary>
        /// The hash value of the loadscript at the time the object was last saved
        /// </summary> 
        [IsOptional]
        [DataMember(Name = "loadScriptHash")]
        [System.ComponentModel.DefaultValue(0)]
        public virtual long LoadScriptHash 
        {
            get { return innerObj.LoadScriptHash; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.LoadScriptHash = value;
            }
        }




        /// <summary>
        /// Expression used to calculate the total number of rows when predicting generation time
        /// 
        /// </summary> 
        [IsOptional]
        [InCondensed]
        [MaxLength]
        [DataMember(Name = "rowEstExpr")]
        [System.ComponentModel.DefaultValue("")]
        public virtual string RowEstExpr 
        {
            get { return innerObj.RowEstExpr; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.RowEstExpr = value;
            }
        }




        /// <summary>
        /// Status of the link
        /// 
        /// </summary> 
        [IsOptional]
        [InCondensed]
        [SecurityAccessible]
        [DataMember(Name = "odagLinkStatus")]
        [System.ComponentModel.DefaultValue(OdagLinkStatusEnum.active)]
        public virtual OdagLinkStatusEnum OdagLinkStatus 
        {
            get { return innerObj.OdagLinkStatus; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.OdagLinkStatus = value;
            }
        }




        /// <summary>
        /// JSON-stringified array defining all of the ODAG bindings
        /// 
        /// </summary> 
        [IsOptional]
        [MaxLength]
        [DataMember(Name = "bindings")]
        [System.ComponentModel.DefaultValue("")]
        public virtual string Bindings 
        {
            get { return innerObj.Bindings; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Bindings = value;
            }
        }




        /// <summary>
        /// JSON-stringified type to encapsulate all OdagLink properties
        /// 
        /// </summary> 
        [IsOptional]
        [MaxLength]
        [DataMember(Name = "properties")]
        [System.ComponentModel.DefaultValue("")]
        public virtual string Properties 
        {
            get { return innerObj.Properties; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Properties = value;
            }
        }

        


        /// <summary>
        /// Adds to the inner object's model-group ID list directly, bypassing copy-on-write;
        /// SyncRelatedCache calls the matching helpers on OdagModelGroup to maintain the other side
        /// of the relation.
        /// </summary>
        public void ModelGroupsIdsAddId(Guid id)
        {
            innerObj.ModelGroupsIdsAddId(id);
        }

        public void ModelGroupsIdsDeleteId(Guid id)
        {
            innerObj.ModelGroupsIdsDeleteId(id);
        }

        /// <summary>
        /// References to the ModelGroups associated to this OdagLink.
        /// </summary>
        [Reference]
        [IsOptional]
        [DataMember(Name = "modelGroups")]
        public virtual List<OdagModelGroup> ModelGroups 
        {
            // Returns the inner object's list itself, so callers that Add to it, as GetFullCopy
            // and the populating constructor do, change the list this wrapper holds.
            get { return innerObj.ModelGroups; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerOdagLink();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                // Replaces the whole list reference; a null value is stored as given, which is why
                // GetScalarCopy falls back to an empty list and ToImmutable checks for null.
                innerObj.ModelGroups = value;
            }
        }





        public OdagLink()
        {
            // The inner object must exist first because every assignment below goes through the
            // setters; the string, flag, hash and status values mirror the DefaultValue
            // attributes, and ModelGroups starts empty so Add and AddRange callers need no null
            // check.
            innerObj = new InnerOdagLink();
            ID = default(System.Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            Name = "";
            IsView = false;
            TemplateAppOrigName = "";
            LoadScriptHash = 0L;
            RowEstExpr = "";
            OdagLinkStatus = OdagLinkStatusEnum.active;
            Bindings = "";
            Properties = "";
            ModelGroups = new List<OdagModelGroup>();
        }

		/// <summary>
        /// A copy constructor used when an AbstractRepositoryRootObject needs to get converted to an OdagLink.
        /// </summary>
        /// <param name="repositoryObject">The AbstractRepositoryRootObject to copy.</param>
		public OdagLink(IRepositoryObject repositoryObject) : this(false)
        {
            // Starts from defaults via this(false), so no navigation objects are created, then
            // hands the field transfer from the source to Copy.
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Populate an empty instance of OdagLink.
        /// </summary>
        /// <param name="populateExtensively">Populate non-navigational and navigational properties.</param>
        public OdagLink(bool populateExtensively) : this()
        {
            // Init has an empty body on this type, so this call changes no state.
            Init(false);

            // With populateExtensively every navigational slot gets a blank instance: one new
            // User, one new App and a single empty OdagModelGroup in the list.
            if (populateExtensively)
            {
                Owner = new User();
                TemplateApp = new App();
                ModelGroups.Add(new OdagModelGroup());
            }
        }


        #region ICopy
        public void CopyFrom(OdagLink source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Copies source into this instance by passing this as the target; true maps both
            // depths to -1, which only moves further from the 0 stop at each level, so references
            // are followed without limit, while false gives depth 0 and clears them.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public OdagLink GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // The single flag sets reference and child depth together: -1 for both or 0 for both.
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        // This is the same advanced depth based copy available in ExtendedEntityObject but adapted to RepositoryObject.
        public OdagLink GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            // A fresh ModelInstanceCache is created per top-level copy and the same object is
            // passed into every nested copy call.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        // Scalar properties copy
        internal OdagLink GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, OdagLink target = null)
        {
            // With a target the fields are written into that existing instance; otherwise a new
            // default OdagLink is filled.
            var copy = target ?? new OdagLink();
            // ID, dates and modifier name are copied only on request, so a default copy keeps ID
            // at Guid.Empty and the constructor's default dates, or the target's existing values.
            if (includeStandardProperties)
            {
            copy.ID = ID;
            copy.CreatedDate = CreatedDate;
            copy.ModifiedDate = ModifiedDate;
            copy.ModifiedByUserName = ModifiedByUserName;
            }
            copy.Name = Name;
            copy.IsView = IsView;
            copy.TemplateAppOrigName = TemplateAppOrigName;
            copy.LoadScriptHash = LoadScriptHash;
            copy.RowEstExpr = RowEstExpr;
            copy.OdagLinkStatus = OdagLinkStatus;
            copy.Bindings = Bindings;
            copy.Properties = Properties;

            // refDepth 0 sets references to null; otherwise each one is copied one level
            // shallower. Example: refDepth 2 copies Owner with refDepth 1, and that copy's own
            // references get 0 and end up null. childDepth is passed on unchanged and
            // instanceCache is shared by every nested call.
            copy.Owner = refDepth == 0 ? null : instanceCache.GetOrAdd(Owner, dst => Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            copy.TemplateApp = refDepth == 0 ? null : instanceCache.GetOrAdd(TemplateApp, dst => TemplateApp?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            // Model groups follow the same depth rule per element; depth 0 or a null source list
            // yields an empty list, never null.
            copy.ModelGroups = (refDepth == 0 ? null : ModelGroups?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList()) ?? new List<OdagModelGroup>();

            return copy;
        }

        /// <summary>
        /// Returns a full copy of the object including IDs.
        /// </summary>
        public OdagLink GetFullCopy()
        {
            // Shallow copy: Owner, TemplateApp and the model-group elements are the same instances
            // as in this object and only the ModelGroups list itself is new; Privileges is carried
            // over too, which GetScalarCopy does not do.
            var copy = new OdagLink
            {
            ID = ID,
            CreatedDate = CreatedDate,
            ModifiedDate = ModifiedDate,
            ModifiedByUserName = ModifiedByUserName,
            Owner = Owner,
            Name = Name,
            IsView = IsView,
            TemplateApp = TemplateApp,
            TemplateAppOrigName = TemplateAppOrigName,
            LoadScriptHash = LoadScriptHash,
            RowEstExpr = RowEstExpr,
            OdagLinkStatus = OdagLinkStatus,
            Bindings = Bindings,
            Properties = Properties,
            };
            copy.ModelGroups.AddRange(ModelGroups);
            copy.Privileges = Privileges;

            return copy;
        }

        public OdagLink ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An already-immutable instance is returned as is, so the cache argument is not used
            // for it.
            if (innerObj.Immutable)
            {
                return this;
            }

            // A snapshot must be bound to a cache, taken from the argument or from the current
            // inner object; with neither, the method throws.
            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException("OdagLink");
            }

            var copy = new OdagLink();
            copy.innerObj = new InnerOdagLink();
            // The passed cache takes precedence over the one this instance already holds.
            copy.innerObj._cache = cache != null ? cache : _cache;
            // Standard fields go through the copy's setters, which write in place because the
            // fresh inner object is still mutable; the other fields are written to the inner
            // object directly.
            copy.ID = ID;
            copy.CreatedDate = CreatedDate;
            copy.ModifiedDate = ModifiedDate;
            copy.ModifiedByUserName = ModifiedByUserName;
          // References are reduced to IDs: Owner becomes OwnerId and TemplateApp becomes
          // TemplateAppId, and a null reference leaves the ID as the new inner object holds it.
          if (!innerObj.Immutable)
          {
               if (Owner != null)
                 { copy.innerObj.OwnerId = Owner.ID; }
          }
          else
          {
            copy.innerObj.OwnerId = innerObj.OwnerId;
          }
            copy.innerObj.Name = Name;
            copy.innerObj.IsView = IsView;
          if (!innerObj.Immutable)
          {
               if (TemplateApp != null)
                 { copy.innerObj.TemplateAppId = TemplateApp.ID; }
          }
          else
          {
            copy.innerObj.TemplateAppId = innerObj.TemplateAppId;
          }
            copy.innerObj.TemplateAppOrigName = TemplateAppOrigName;
            copy.innerObj.LoadScriptHash = LoadScriptHash;
            copy.innerObj.RowEstExpr = RowEstExpr;
            copy.innerObj.OdagLinkStatus = OdagLinkStatus;
            copy.innerObj.Bindings = Bindings;
            copy.innerObj.Properties = Properties;

            // Model groups are likewise kept as a newly built ID list, so the snapshot shares no
            // list with this instance.
            copy.innerObj.ModelGroupsIds = new List<Guid>();
          if (!innerObj.Immutable)
          {
               if (ModelGroups != null)
                 { copy.innerObj.ModelGroupsIds.AddRange(ModelGroups.Select(x => x.ID)); }
          }
          else
          {
            copy.innerObj.ModelGroupsIds.AddRange(innerObj.ModelGroupsIds);
          }
            // Marked immutable only after every field is written; from then on any setter on the
            // snapshot switches to a mutable copy instead of editing it.
            copy.innerObj.Immutable = true;

            return copy;
        }

        public OdagLink ToMutable()
        {
            // Returns this when already mutable; otherwise wraps a mutable copy of the inner
            // object in a new wrapper, leaving the immutable instance unchanged.
            if (!innerObj.Immutable)
            {
                return this;
            }

            return new OdagLink
            {
              innerObj = innerObj.ToMutable()
            };
        }

        public OdagLink GetCopyFromCache() 
        {
            // A new wrapper over the same inner object, not a copy: reads see the cached data, the
            // first setter call detaches the wrapper through copy-on-write, whereas the IdSetId,
            // AddId and DeleteId helpers write into the shared inner object.
            return new OdagLink
            {
              innerObj = innerObj
            };
        }
        #endregion



        #region Navigational Properties
        /// <summary>
        /// Copies the navigational properties of the specified.
        /// </summary>
        /// <param name="source">The source.</param>
        public void CopyNavigationalProperties(object source)
        {
            // A null source is ignored; any non-null source must be an OdagLink or the cast throws
            // InvalidCastException.
            if(source == null) return;

            var sourceOdagLink = (OdagLink)source;
        }

        /// <summary>
        /// Performs addition/removal of relations in the cache O2M and M2M.
        /// </summary>
        /// <param name="syncActionType">The sync action type.</param>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only valid on a cache-bound snapshot from ToImmutable, since it walks ModelGroupsIds
            // rather than ModelGroups and needs _cache to resolve them.
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for OdagLink is only for cached objects.");
            }

            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }

            // ModelGroups
            foreach (var id in innerObj.ModelGroupsIds)
            {
                // Each model-group ID is resolved through the cache and groups not found are
                // skipped; for each found group this link's ID is added to or removed from its
                // OdagLinks ID list, and action types other than Add and Delete change nothing.
                var obj = _cache.Get<OdagModelGroup>(id);
                if (obj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        obj.OdagLinksIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        obj.OdagLinksIdsDeleteId(ID);
                    }
                }
            }
        }

        /// <summary>
        /// Cache the OdagLink with the specified child entity.
        /// <param name="entityObject">The entity object.</param>
        /// <param name="cache">Object cache.</param>
        /// <param name="syncActionType">The sync action type.</param>
        /// <param name="dbObject">The DB object.</param>
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        #endregion

        #region Security

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Property names are matched exactly and case-sensitively; an unknown name or an unset
            // reference yields Guid.Empty.
            switch (propertyName)
            {
                case "Owner":
                    if (Owner != null)
                    {
                        return (Owner as User).ID;
                    }
                    break;

                case "TemplateApp":
                    if (TemplateApp != null)
                    {
                        return (TemplateApp as App).ID;
                    }
                    break;

            }
            return System.Guid.Empty;
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Collects zero to two entries, Owner first then TemplateApp, skipping unset ones;
            // model groups are not included.
            var members = new List<Tuple<Type, Guid>>();

            if (Owner != null)
            {
                members.Add(new Tuple<Type, Guid>(typeof(User), Owner.ID));
            }

            if (TemplateApp != null)
            {
                members.Add(new Tuple<Type, Guid>(typeof(App), TemplateApp.ID));
            }

            return members;
        }




        #endregion


        #region JsonFilter

      public override IDictionary<string, string> GetPropertyValues()
      {
        // Flattens fields to strings keyed by property name; null strings become empty so every
        // key is present with a non-null value.
        Dictionary<string, string> propertyValues = new Dictionary<string, string>();
        // standard properties
        propertyValues.Add("ID", ID.ToString());
        // Dates use a fixed-width pattern: four-digit year, month, day, a literal T, then hours,
        // minutes, seconds and six fractional-second digits.
        propertyValues.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
        propertyValues.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
        propertyValues.Add("ModifiedByUserName", ModifiedByUserName == null ? string.Empty : ModifiedByUserName);
        // regular text, integer and date properties
        propertyValues.Add("Name", Name == null ? string.Empty : Name);
        // bool.ToString gives "True" or "False" here, not lower-case JSON literals.
        propertyValues.Add("IsView", IsView.ToString());
        propertyValues.Add("TemplateAppOrigName", TemplateAppOrigName == null ? string.Empty : TemplateAppOrigName);
        propertyValues.Add("LoadScriptHash", LoadScriptHash.ToString());
        propertyValues.Add("RowEstExpr", RowEstExpr == null ? string.Empty : RowEstExpr);
        propertyValues.Add("Bindings", Bindings == null ? string.Empty : Bindings);
        propertyValues.Add("Properties", Properties == null ? string.Empty : Properties);
        
        // one to one empty relations
        propertyValues.Add("Owner.ID", Owner == null ? string.Empty : Owner.ID.ToString());
        // References appear only by ID under dotted keys and are empty when unset; OdagLinkStatus
        // and ModelGroups are not in the map.
        propertyValues.Add("TemplateApp.ID", TemplateApp == null ? string.Empty : TemplateApp.ID.ToString());

        return propertyValues;
      }
        #endregion


        #region Id Helpers

        public override System.Guid GetSingleReferenceID(string referenceName)
        {
          // Same lookup as GetRelatedObjectID with exact, case-sensitive names and Guid.Empty
          // otherwise; a null referenceName throws NullReferenceException from the Equals call.
          if(referenceName.Equals("Owner") && Owner != null)
          {
              return Owner.ID;
          }
          if(referenceName.Equals("TemplateApp") && TemplateApp != null)
          {
              return TemplateApp.ID;
          }
          return System.Guid.Empty;
        }
        #endregion


        #region Init Properties

        public override void Init(bool initOptional)
        {
        }


        #endregion



        #region Hashing

        public override bool Equals(object obj)
        {
            var other = obj as OdagLink;

            if (other == null) return false;

            // base.Equals is checked first; after it only scalar fields are compared, strings with
            // null-safe ordinal Equals, so Owner, TemplateApp and ModelGroups never affect
            // equality.
            if (!base.Equals(other)) return false;

            if (!(Name == null ? other.Name == null : Name.Equals(other.Name))) return false;
            if (!IsView.Equals(other.IsView)) return false;
            if (!(TemplateAppOrigName == null ? other.TemplateAppOrigName == null : TemplateAppOrigName.Equals(other.TemplateAppOrigName))) return false;
            if (!LoadScriptHash.Equals(other.LoadScriptHash)) return false;
            if (!(RowEstExpr == null ? other.RowEstExpr == null : RowEstExpr.Equals(other.RowEstExpr))) return false;
            if (!OdagLinkStatus.Equals(other.OdagLinkStatus)) return false;
            if (!(Bindings == null ? other.Bindings == null : Bindings.Equals(other.Bindings))) return false;
            if (!(Properties == null ? other.Properties == null : Properties.Equals(other.Properties))) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Each term is multiplied by 397 before the XOR because * binds tighter than ^; the
            // hashed fields are the same scalar fields Equals compares, so equal objects produce
            // equal hashes.
            return base.GetHashCode() ^ (Name != null ? Name.GetHashCode() : 0) * 397 ^ IsView.GetHashCode() * 397 ^ (TemplateAppOrigName != null ? TemplateAppOrigName.GetHashCode() : 0) * 397 ^ LoadScriptHash.GetHashCode() * 397 ^ (RowEstExpr != null ? RowEstExpr.GetHashCode() : 0) * 397 ^ OdagLinkStatus.GetHashCode() * 397 ^ (Bindings != null ? Bindings.GetHashCode() : 0) * 397 ^ (Properties != null ? Properties.GetHashCode() : 0) * 397;
        }

        #endregion


        #region Validation

        public bool Validate(IValidator<OdagLink> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws ArgumentNullException; otherwise the validator's verdict and
            // broken rules for the given persistence operation are returned unchanged.
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }

            return validator.IsValid(this, operation, out brokenRules);
        }

        #endregion


		/// <summary>
		/// Identify, ModifyDate and ModifyUserName only forward to the base implementation.
		/// </summary>
		public override void Identify()
        {
            base.Identify();
        }

        
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef) 
        {
          // Names are lower-cased with the invariant culture, so any casing of Owner or
          // TemplateApp matches and other names are ignored; assignment goes through the setters,
          // so copy-on-write applies, and a value of the wrong type throws InvalidCastException
          // while null is accepted.
          switch(propertyName.ToLower(CultureInfo.InvariantCulture))
          {
            case "owner":
                Owner = (User)singleChildOrRef;
                break;
            case "templateapp":
                TemplateApp = (App)singleChildOrRef;
                break;
          }
        }




    }

}
