/*
 * Holds one engine group record: name, description, status, owner and standard audit fields. All
 * of its state lives in a single inner object, and each property setter works copy-on-write,
 * creating that inner object if needed and swapping a frozen one for its ToMutable result before
 * writing. Copies come in several forms: depth-limited scalar copies that share one instance cache
 * across the recursion, a shallow full copy, a frozen cached form that keeps only the owner's ID,
 * and a mutable thaw of that form. The class also supplies related IDs for authorization, a flat
 * string map of property values, value equality, validation through a supplied validator, and
 * owner rebuilding by property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Security.AccessControl;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Setters below share one pattern: create innerObj if it is null, replace a frozen innerObj
    /// with its ToMutable result, then write. A frozen inner object reached through this instance
    /// is therefore never written by a setter.
    /// </summary>
    [DataContract]
    [Resource(Name = "OdagEngineGroup", FullName = "OdagEngineGroup", Operations = Operations.All)]
    [AllowedSecurityActions(79L)]
    public class OdagEngineGroup : AbstractRepositoryRootObject, ICopyable<OdagEngineGroup>, IValidatable<OdagEngineGroup>, IOwnedObject, IOwnedResourceObject, Model.Interfaces.IRebuildableEntity
    {
        [Key]
        [StandardProperty]
        [DataMember(Name = "id")]
        [Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
        public override Guid ID
        {
            get { return innerObj.ID; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerOdagEngineGroup();

                // Without this swap the write would land on the frozen inner object, which other
                // wrappers made by GetCopyFromCache may still point at.
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ID = value;
            }
        }

        /// <summary>
        /// Swapping this whole reference is how freezing, thawing and cache sharing work; every
        /// getter reads through it and has no null guard of its own.
        /// </summary>
        private InnerOdagEngineGroup innerObj;

        /// <summary>
        /// Kept on the inner object, so the cache link moves with the inner object whenever a
        /// wrapper is created around it.
        /// </summary>
        private Model.Interfaces.ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Unlike the setters, which quietly switch to a mutable inner object, this lets callers
        /// fail fast on a frozen instance.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

        [DataMember(Name = "createdDate")]
        [Required]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerOdagEngineGroup();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.CreatedDate = value;
            }
        }

        [DataMember(Name = "modifiedDate")]
        [Required]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerOdagEngineGroup();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedDate = value;
            }
        }

        [DataMember(Name = "modifiedByUserName")]
        [Required]
        [StandardProperty]
        [DefaultValue("")]
        [MaxLength()]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerOdagEngineGroup();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.ModifiedByUserName = value;
            }
        }


        

        
        /// <summary>
        /// Forwards straight to the inner object with no immutability check, unlike the setters.
        /// </summary>
        public void OwnerIdSetId(Guid id)
        {
            innerObj.OwnerIdSetId(id);
        }

        [DataMember(Name = "owner")]
        [Reference]
        [Garvovex.RulesEngine.SecurityAccessible]
        [Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
        public virtual User Owner
        {
            get { return innerObj.Owner; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerOdagEngineGroup();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Owner = value;
            }
        }


        [DataMember(Name = "name")]
        [Required]
        [MaxLength(255)]
        [DefaultValue("")]
        [Garvovex.RulesEngine.SecurityAccessible]
        [Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
        public virtual string Name
        {
            get { return innerObj.Name; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerOdagEngineGroup();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Name = value;
            }
        }

        [DataMember(Name = "description")]
        [IsOptional]
        [MaxLength(512)]
        [DefaultValue("")]
        public virtual string Description
        {
            get { return innerObj.Description; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerOdagEngineGroup();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.Description = value;
            }
        }

        [DataMember(Name = "odagEngineGroupStatus")]
        [IsOptional]
        [Garvovex.RulesEngine.SecurityAccessible]
        [Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
        [DefaultValue(OdagEngineGroupStatusEnum.active)]
        public virtual OdagEngineGroupStatusEnum OdagEngineGroupStatus
        {
            get { return innerObj.OdagEngineGroupStatus; }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerOdagEngineGroup();

                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();

                innerObj.OdagEngineGroupStatus = value;
            }
        }

        /// <summary>
        /// innerObj is created first; each default below then passes through the normal setter path
        /// onto that fresh, mutable inner object.
        /// </summary>
        public OdagEngineGroup()
        {
            innerObj = new InnerOdagEngineGroup();
            ID = default(Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            Name = "";
            Description = "";
OdagEngineGroupStatus = OdagEngineGroupStatusEnum.active;
        }


        /// <summary>
        /// Starts from the non-extensive constructor, so Owner stays unset until Copy fills this
        /// instance from repositoryObject.
        /// </summary>
        public OdagEngineGroup(IRepositoryObject repositoryObject)
            :this(populateExtensively: false)
        {   
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Init is empty in this class; with populateExtensively true, an empty User is attached so
        /// Owner is non-null.
        /// </summary>
        public OdagEngineGroup(bool populateExtensively)
            :this()
        {
            Init(initOptional: false);
            if (populateExtensively) { 
                Owner = new User();
            }
        }

        #region ICopyable<T> members
        public void CopyFrom(OdagEngineGroup source,
            bool includeStandardProperties = false,
            bool includeRefsAndChildren = false)
        {
            // Runs in reverse: the source writes into this through the target argument. A depth of
            // -1 never reaches 0 when decremented (-1, -2, …), so references are followed until
            // Owner is null.
            source.GetScalarCopy(
                new ModelInstanceCache(),
                includeStandardProperties,
                refDepth: includeRefsAndChildren ? -1 : 0,
                childDepth: includeRefsAndChildren ? -1 : 0,
                target: this);
        }

        public OdagEngineGroup GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, refDepth: includeRefsAndChildren ? -1 : 0, childDepth: includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Returns a copy of the instance and its refs/children's SCALAR properties of specificed depths.
        /// Populates up to refDepth ID-class scalar property value sets (e.g. for model instances of cardinality
        /// 0..1 or 0..* to model dependency) and childDepth value type-class scalar property value sets
        /// (e.g. for model instances of cardinality 0..* to model innate part-of entities).
        /// If refDepth or childDepth is greater than 0, recurses into referenced and child entity instances' GetScalarCopy methods
        /// for the next level entities (i.e. decreases refDepth or childDepth(s) by 1),
        /// eventually terminating before (more than) the specified depth(s) are populated.
        /// </summary>
        public OdagEngineGroup GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        internal OdagEngineGroup GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, OdagEngineGroup target = null)
        {
            // Reusing a caller's target lets CopyFrom and the cache callback fill an existing
            // instance instead of allocating.
            var tgt = target ?? new OdagEngineGroup();

            // When excluded, the target keeps its own standard values: constructor defaults for a
            // new instance, or whatever an existing target held.
            if (includeStandardProperties)
            {
                tgt.ID = ID;
                tgt.CreatedDate = CreatedDate;
                tgt.ModifiedDate = ModifiedDate;
                tgt.ModifiedByUserName = ModifiedByUserName;
            }
            tgt.Name = Name;
            tgt.Description = Description;
            tgt.OdagEngineGroupStatus = OdagEngineGroupStatus;
            // refDepth 0 sets Owner to null even on a reused target. Otherwise the shared
            // instanceCache is handed Owner and a callback that fills dst by recursing with
            // refDepth one lower. childDepth passes unchanged because Owner is a reference, not a
            // child. Trace: refDepth 1 copies Owner with refDepth 0, so the copied Owner's own
            // references come back null.
            tgt.Owner = refDepth != 0 ? instanceCache.GetOrAdd(Owner, dst =>
            {
                Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst);
            }) : null;
            return tgt;
        }



        /// <summary>
        /// No depth recursion: the current Owner and Privileges values go to the new instance's
        /// setters as they are, alongside the scalar fields.
        /// </summary>
        public OdagEngineGroup GetFullCopy()
        {
            var copy = new OdagEngineGroup()
            {
                ID =  ID,
                CreatedDate =  CreatedDate,
                ModifiedDate =  ModifiedDate,
                ModifiedByUserName =  ModifiedByUserName,
                Owner =  Owner,
                Name =  Name,
                Description =  Description,
                OdagEngineGroupStatus =  OdagEngineGroupStatus,
                Privileges = Privileges
            };
            return copy;
        }
        #endregion

        /// <summary>
        /// A frozen form needs a cache. A cache passed in wins over this instance's own; if both
        /// are null, it throws. Already-frozen instances come back unchanged.
        /// </summary>
        public OdagEngineGroup ToImmutable(Model.Interfaces.ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
                return this; // already immutable

            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("OdagEngineGroup");

            var frozen = new OdagEngineGroup();
            frozen.innerObj = new InnerOdagEngineGroup();
            frozen.innerObj._cache = cache != null ? cache : this._cache;

            // These four go through setters while frozen.innerObj is still mutable. The rest are
            // written to the inner object directly.
            frozen.ID = ID;
            frozen.CreatedDate = CreatedDate;
            frozen.ModifiedDate = ModifiedDate;
            frozen.ModifiedByUserName = ModifiedByUserName;
            if (!this.innerObj.Immutable)
            {
                // Only the owner's ID is kept in the frozen form, not the User object; with no
                // Owner, OwnerId is left as the inner object's default.
                if (Owner != null)
                {
                    frozen.innerObj.OwnerId = this.Owner.ID;
                }
            }
            else
            {
                frozen.innerObj.OwnerId = this.innerObj.OwnerId;
            }
            frozen.innerObj.Name = Name;
            frozen.innerObj.Description = Description;
            frozen.innerObj.OdagEngineGroupStatus = OdagEngineGroupStatus;
            // Must be last. Once Immutable is true, any setter on frozen would swap its inner
            // object via ToMutable and drop the cache link set above.
            frozen.innerObj.Immutable = true;

            return frozen;
        }

        /// <summary>
        /// Returns a copy of this instance if it is immutable so that it can be modified by caller.
        /// Will simply return this if it is already mutable.
        /// </summary>
        /// <returns>Mutable copy of this instance with its own local data that will not interfere
        /// with the internal copy of this instance in the memory cache.</returns>
        public OdagEngineGroup ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }

            // The original frozen instance is left untouched; only the new wrapper gets the
            // mutable inner object.
            return new OdagEngineGroup { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// The new wrapper shares the same inner object rather than copying it. Setter writes are
        /// still safe because a frozen inner object is swapped before writing.
        /// </summary>
        public OdagEngineGroup GetCopyFromCache()
        {
            OdagEngineGroup copy = new OdagEngineGroup();
            copy.innerObj = innerObj;

            return copy;
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                var typedSource = (OdagEngineGroup)source;
            }
        }

        /// <summary>
        /// Only checks preconditions: the instance must be frozen and linked to a cache, or an
        /// exception is thrown.
        /// </summary>
        public void SyncRelatedCache(Interfaces.SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for OdagEngineGroup is only for cached objects.");
            }

            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
        }

        public void CacheChildRelation(object entityObject, Interfaces.ICachedEntity cache, Interfaces.SyncActionType syncActionType, object dbObject)
        {
        }

        #region IRepositoryObject overrides

        /// <summary>
        /// Matches only the exact, case-sensitive name "Owner". Any other name, or a null Owner,
        /// gives Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            if (propertyName == "Owner")
                if (Owner != null)
                    return Owner.ID;
            return Guid.Empty;
        }

        /// Returns a collection of Tuple<Type, Guid> containing the type and ID of each RepositoryObject that is somehow related to an object.
        /// Those ROOT objects are looked up and converted to Identities by the Rules Engine to be used to evaluate authorization.
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Holds at most one entry, the owning User, and is empty when there is no owner.
            var result = new List<Tuple<Type, Guid>>();
            

            if (Owner != null)
                result.Add(new Tuple<Type, Guid>(typeof (User), Owner.ID));
            return result;
        }

        /// <summary>
        /// Dates use one fixed compact pattern with six fractional-second digits, so values compare
        /// as text. Null strings and a missing owner become empty strings rather than being left
        /// out.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("ID", ID.ToString());
            dictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dictionary.Add("ModifiedByUserName", ModifiedByUserName == null ? string.Empty : ModifiedByUserName);
            dictionary.Add("Name", Name == null ? string.Empty : Name);
            dictionary.Add("Description", Description == null ? string.Empty : Description);
            dictionary.Add("Owner.ID", Owner != null ? Owner.ID.ToString() : string.Empty);
            return dictionary;
        }

        /// <summary>
        /// Case-sensitive here, unlike SetSingleChildOrRef, which lowercases the name first.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals("Owner") &&  Owner != null)
                return Owner.ID;

            return Guid.Empty;
        }

        #endregion
        public override void Init(bool initOptional)
        {
        }


        /// <summary>
        /// Compares base equality plus Name, Description and status; each string check is null-safe
        /// and ordinal. Owner is not compared in this override.
        /// </summary>
        public override bool Equals(object obj)
        {
            var otherObj = obj as OdagEngineGroup;

            return otherObj != null &&
                base.Equals(otherObj) &&
                (Name == null ? otherObj.Name == null : Name.Equals(otherObj.Name)) &&
                (Description == null ? otherObj.Description == null : Description.Equals(otherObj.Description)) &&
                OdagEngineGroupStatus.Equals(otherObj.OdagEngineGroupStatus);
        }

        /// <summary>
        /// Uses the same fields as Equals, so equal instances hash alike. Multiplication binds
        /// tighter than XOR, so each field is scaled by 397 on its own. Null strings add 0: with
        /// Name and Description both null, the result is base ^ status×397. unchecked lets overflow
        /// wrap around.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                const int multiplicationMagicNumber = 397;
                const int magicNumber = 0;

                return (base.GetHashCode())
                    ^ (Name != null ? Name.GetHashCode() : magicNumber) * multiplicationMagicNumber
                    ^ (Description != null ? Description.GetHashCode() : magicNumber) * multiplicationMagicNumber
                    ^ OdagEngineGroupStatus.GetHashCode() * multiplicationMagicNumber
                    ;
            }
        }
        
        

        /// <summary>
        /// A null validator throws. Otherwise both the result and brokenRules come entirely from
        /// the validator for the given operation.
        /// </summary>
        public bool Validate(IValidator<OdagEngineGroup> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
                throw new ArgumentNullException("validator");

            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// This override and the two below forward to the base class unchanged.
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
             base.ModifyUserName(modifiedByUserName: modifiedByUserName);
        }

        #region IRebuildableEntity

        /// <summary>
        /// The name is lowercased with the invariant culture, so "Owner" and "OWNER" both match,
        /// while unknown names are ignored without error. The cast throws if the value is not a
        /// User; a null value clears Owner.
        /// </summary>
        void global::Repository.Domain.Model.Interfaces.IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            switch (propertyName)
            {
                case "owner": this.Owner = (User)singleChildOrRef; break;
            }
        }

        #endregion
    }
}
