#pragma warning disable 108
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;


namespace Repository.Domain.Model
{
    [DataContract()]
    [Resource(Name="BinaryDelete", FullName="BinaryDelete", Operations=Operations.Add|Operations.Get|Operations.Update|Operations.Delete)]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
    public class BinaryDelete : AbstractRepositoryRootObject, ICopyable<BinaryDelete>, IValidatable<BinaryDelete>, IRebuildableEntity
    {
        #region members

        // concrete inner object implements storage
        private InnerBinaryDelete innerObj;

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
       public void CheckIsMutable()
        {
            // Throws when the storage is an immutable snapshot. Setters themselves do not throw;
            // they switch to a mutable copy instead.
            if (innerObj.Immutable)
                throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
        }

        [StandardProperty]
        [InCondensed]
        [Key]
        [DataMember(Name="id")]
        public override Guid ID
        {
            get
            {
                    return innerObj.ID;
            }
            set
            {
                // Every setter follows this pattern: create storage if it is missing, then switch
                // to a mutable copy if it is cached and immutable. The write therefore never lands
                // in shared immutable storage.
                if (innerObj == null)
                    innerObj = new InnerBinaryDelete();
                // reset storage object to mutable
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }

        //Important: Changed later in BaseRepository.Create
        [Required]
        [StandardProperty]
        [DataMember(Name="createdDate")]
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
                    innerObj = new InnerBinaryDelete();
                // reset storage object to mutable
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }

        //Important: Changed later in BaseRepository.Create and BaseRepository.Update
        [Required]
        [StandardProperty]
        [DataMember(Name="modifiedDate")]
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
                    innerObj = new InnerBinaryDelete();
                // reset storage object to mutable
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }

        //Important: Changed later in BaseRepository.Create and BaseRepository.Update
        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name="modifiedByUserName")]
        [DefaultValue("")]
        public override String ModifiedByUserName
        {
            get
            {
                    return innerObj.ModifiedByUserName;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerBinaryDelete();
                // reset storage object to mutable
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }

        [Required]
        [InCondensed]
        [DataMember(Name="entityID")]
        public virtual Guid EntityID
        {
            get
            {
                    return innerObj.EntityID;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerBinaryDelete();
                // reset storage object to mutable
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.EntityID = value;
            }
        }

        [Required]
        [InCondensed]
        [MaxLength]
        [DataMember(Name="hash")]
        [DefaultValue("")]
        public virtual String Hash
        {
            get
            {
                    return innerObj.Hash;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerBinaryDelete();
                // reset storage object to mutable
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Hash = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [DataMember(Name="binaryType")]
        public virtual FileTypeEnum BinaryType
        {
            get
            {
                    return innerObj.BinaryType;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerBinaryDelete();
                // reset storage object to mutable
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.BinaryType = value;
            }
        }

        // Adds one single object to the collection
        public void PropertiesIdsAddId(Guid id)
        {
            innerObj.PropertiesIdsAddId(id);
        }

        // Delete all ids with specific object ID
        public void PropertiesIdsDeleteId(Guid id)
        {
            innerObj.PropertiesIdsDeleteId(id);
        }

        [Child]
        [DataMember(Name="properties")]
        public virtual List<BinaryDeleteProperty> Properties
        {
            get
            {
                    return innerObj.Properties;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerBinaryDelete();
                // reset storage object to mutable
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Properties = value;
            }
        }


        #endregion members

        public BinaryDelete()
        {
            // Storage must exist before the setters below run. Each setter also creates it if it
            // is missing.
            innerObj = new InnerBinaryDelete();
            // initialize all primary properties
            this.ID = Guid.Empty;
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.Hash = "";
            // Starts as an empty list rather than null, so the child loops and copy methods can
            // iterate it directly.
            this.Properties = new List<BinaryDeleteProperty>();
         
        }

        // don't populate optional properties
        public BinaryDelete(IRepositoryObject repositoryObject)
            : this(false)
        {
            // repositoryObject might be a condensed object (and not a BinaryDelete entity), so use interface's method for copying into a mutable
            // clone..
            this.Copy(repositoryObject, this);
        }

        // populate all properties, loading lazy optional properties and collections
        public BinaryDelete(bool populateExtensively)
            : this()
        {
            // this is a new object, so store is updated so all optional properties
            Init(false);
            // When populating extensively, one default child is added so the child collection is
            // not empty.
            if (populateExtensively)
            {
                this.Properties.Add(new BinaryDeleteProperty(populateExtensively));
                
            }
        }

        // Will copy all properties of source into this instance
        // source can either be a condensed or detailed object
        public void CopyFrom(BinaryDelete source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // The copy is written into this instance. Passing true for includeRefsAndChildren uses
            // depth -1, which copies the full child tree; false copies scalars only.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);

        }

        // Returns a copy with only scalar fields.
        // this object can either be a condensed or detailed object
        public BinaryDelete GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }


        // Returns a copy with only scalar fields, and fields in the tree of the specified dept
        // this object can either be a condensed or detailed object
        public BinaryDelete GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        // internal implementation. Copy can be written directly into target instance
        // this object can either be a condensed or detailed object
        internal BinaryDelete GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, BinaryDelete target = null)
        {
            // create or initialize the instance to be cloned/copied to
            BinaryDelete retObj;
            // When a target is given, its standard properties are left as they were unless
            // includeStandardProperties is true.
            if (target != null)
                retObj = target;
            else
                retObj = new BinaryDelete();

            // copy all primary properties AND secondary properties If this is a
            // detailed model
            {
                // assign primary properties
                if (includeStandardProperties)
                {
                    retObj.ID = this.ID;
                    retObj.CreatedDate = this.CreatedDate;
                    retObj.ModifiedDate = this.ModifiedDate;
                    retObj.ModifiedByUserName = this.ModifiedByUserName;
                }
               //any skipped properties will be assigned to default values when assigned to retObj
                retObj.EntityID = this.EntityID;
                retObj.Hash = this.Hash;
                retObj.BinaryType = this.BinaryType;
                // A childDepth of -1 never reaches 0 when decremented, so the whole child tree is
                // copied. A value of 1 copies direct children with depth 0, and those children
                // copy no further. A depth of 0, or a null source list, leaves an empty list,
                // never null.
                retObj.Properties = (childDepth != 0 ? Properties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList() : null) ?? new List<BinaryDeleteProperty>();
            }





            return retObj;

        }


        // Returns a copy including all child relations and any references to foreign key entities as they stand in the Entity Model.
        // the copy is not cloned or present in the instance store. If called on a model object which is an entity reference 
        // (say, User, coming from Document.User) then the copy will have a new persisted id, and the copy will not be attached to
        // the containment tree.
        // Use BaseRepository's CopyPaste() to retrieve and manipulate complex objects with their entire containment trees.
        // Use GetScalarCopy to copy just the scalar properties.
        public BinaryDelete GetFullCopy()
        {
            BinaryDelete retObj = new BinaryDelete() { ID = this.ID, CreatedDate = this.CreatedDate, ModifiedDate = this.ModifiedDate, ModifiedByUserName = this.ModifiedByUserName, 
EntityID = this.EntityID,
Hash = this.Hash, BinaryType = this.BinaryType,
 }; 
            // The same child instances are added to the copy, not clones of them, so changes to a
            // child show in both objects.
            retObj.Properties.AddRange(this.Properties); 
            // Privileges are carried over only by the full copy; the scalar copy does not set
            // them.
            retObj.Privileges = this.Privileges;
            return retObj;
        }

        // <FactoryGeneratedCodeCopyPropertiesToInnerObjCompoundTyped>
        // populate a new immutable instance of InnerObj from the parent's properties.
        // Parent is returned so we can call this method as part of an object initializer that
        // wants to set innerObj readonly field
        public BinaryDelete ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // Returns the same instance rather than a copy, so callers must not assume the result
            // is distinct from this object.
            if (innerObj.Immutable) return this; // already immutable

            // for performance, user can pass a 'cache' instance to use, or pull from our cached one
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("BinaryDelete");
            
            BinaryDelete retObj = new BinaryDelete();
            retObj.innerObj = new InnerBinaryDelete();
            // A cache passed by the caller takes priority over the one already attached to this
            // instance.
            retObj.innerObj._cache = (cache == null ? _cache : cache);
            // The standard properties go through the public setters, which is only valid because
            // the new storage is still mutable here. The remaining fields are written straight
            // into the storage object.
            retObj.ID = this.ID;
            retObj.CreatedDate = this.CreatedDate;
            retObj.ModifiedDate = this.ModifiedDate;
            retObj.ModifiedByUserName = this.ModifiedByUserName;
            retObj.innerObj.EntityID = this.EntityID;
            retObj.innerObj.Hash = this.Hash;
            retObj.innerObj.BinaryType = this.BinaryType;
            // The snapshot keeps only child IDs, not child instances. These are taken from the
            // current Properties list, and a null list gives an empty ID list.
            retObj.innerObj.PropertiesIds = new List<Guid>();
            if (!innerObj.Immutable) //was mutable, evaluate from navigationals
            {
                if (this.Properties != null)
                    retObj.innerObj.PropertiesIds.AddRange(this.Properties.Select(x => x.ID));
            }
            else
            {
                retObj.innerObj.PropertiesIds.AddRange(this.innerObj.PropertiesIds);
            }
            // The flag is set last. The ID and date setters above check Immutable and would call
            // ToMutable if it were already true, which would replace the storage being filled.
            retObj.innerObj.Immutable = true;
            return retObj;
        }
        // </FactoryGeneratedCodeCopyPropertiesToInnerObjCompoundTyped>`

        // <FactoryGeneratedCodeMutableCompoundTyped>
        public BinaryDelete ToMutable()
        {
            if (!innerObj.Immutable) return this; // already mutable

            // The new wrapper's constructor first builds its own default storage, and the
            // initializer then replaces it with the mutable copy of this object's storage. The new
            // wrapper owns that storage, and this instance keeps its immutable one unchanged.
            return new BinaryDelete() { innerObj = innerObj.ToMutable() }; // make innerObj mutable, transfer ownership to new object
        }
        // </FactoryGeneratedCodeMutableCompoundTyped>`

        // <SourceTemplate name="ToImmutableGetMutableFromCacheOnlyTyped">
        // Returns a partial copy of data from cache only, this object must be previously immutable or attached to cache
        public BinaryDelete GetCopyFromCache()
        {
            // The new wrapper shares this instance's storage object and does not copy it. While
            // that storage is immutable, the first write through any setter swaps in the result of
            // ToMutable before writing, so the shared cached data is not written through this
            // wrapper.
            return new BinaryDelete() { innerObj = innerObj };
        }
        // </SourceTemplate>

        // <SourceTemplate name="CopyNavigationalPropertiesTyped">
        public void CopyNavigationalProperties(object source)
        {
            //noting to copy, only IDs present
            if (source != null)
            {
                BinaryDelete that = (BinaryDelete)source;
            }
        }
        // </SourceTemplate>
        // <FactoryGenSyncRelatedCacheTyped>
        // For all navigational IDs sync with cache related ID fields
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only immutable, cached instances hold the PropertiesIds list that this loop walks.
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for BinaryDelete is only for cached objects.");
            if (_cache == null)
                throw new Exception("Object not in cache.");
            // Children missing from the cache are skipped. Add points each cached child at this
            // object's ID, and Delete clears that link to Guid.Empty.
            foreach(Guid childId in innerObj.PropertiesIds) {
                BinaryDeleteProperty childInstance = _cache.Get<BinaryDeleteProperty>(childId);
                if (childInstance != null) {
                    if (syncActionType == SyncActionType.Add) {
                        childInstance.BinaryDeleteIdSetId(this.ID);
                    } else if (syncActionType == SyncActionType.Delete) {
                        childInstance.BinaryDeleteIdSetId(Guid.Empty);
                    }
                }
            }
            
        }
        // </FactoryGenSyncRelatedCacheTyped`>
        // <SourceTemplate name="CacheChildRelationEntity">
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            // The cast throws if entityObject is not a BinaryDelete, and dbObject must also be a
            // BinaryDelete when not null.
            BinaryDelete entity = (BinaryDelete)entityObject;
            switch (syncActionType)
            {
                case SyncActionType.Add:
                        foreach (var child in entity.Properties)
                        {   // this method is called by persistence layer when an add is happening: add all child objects also to cache. 
                            // A child may already be cached because another relation pulled it in,
                            // so adding it again is avoided.
                            if (cache.Get<BinaryDeleteProperty>(child.ID) == null) // it might be already dragged into the cache, just because a relation to it was already declared (this is a reverse association) 
                                cache.Add(child);
                        }
                    break;
                case SyncActionType.Update:
                    {
                        List<Guid> existingIds = new List<Guid>() { };
                        
                        foreach (var child in entity.Properties)
                        {
                            // Every child in the updated list is passed to Update, whether or not
                            // it is new.
                            cache.Update(child);
                            existingIds.Add(child.ID);
                        }
                        // this method is called by persistence layer when an update is happening: delete all child objects dragged into the persistence context
                        if (dbObject != null)
                        {

                            // Children present in the stored object but absent from the updated
                            // list are dropped from the cache. For example, if the stored list has
                            // IDs A, B and C and the update has A and C, then B is deleted. With
                            // no dbObject, nothing is removed.
                            foreach (var child in ((BinaryDelete)dbObject).Properties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                            {
                                cache.Delete<BinaryDeleteProperty>(child);
                            }
                        }
                    }
                    break;
                case SyncActionType.Delete:
                        foreach (var child in entity.Properties)
                        { // this method is called by persistence layer when an delete is happening: delete all child objects dragged into the persistence context
                            // it might not be in cache (could have been deleted earlier)
                            if (cache.Get<BinaryDeleteProperty>(child.ID) != null)
                                cache.Delete<BinaryDeleteProperty>(child.ID);
                        }
                    break;
            }
        }
        // </SourceTemplate>
        // <SourceTemplate name="GetUnitOfWorkClusterTyped">
        // Empty because no dependents//references
        // </SourceTemplate>
        // <SourceTemplate name="GetUnitOfWorkClusterRootObject">
        // This object is no dependents, just base class method
        // </SourceTemplate>

                public override Guid GetRelatedObjectID(string propertyName)
        {
                    
            // No single references exist, so every name maps to Guid.Empty.
            return Guid.Empty;
        }


        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // No related entities take part in security checks, so the list is always empty.
            var retVal = new List<Tuple<Type, Guid>>();

            return retVal;
        }


        public override IDictionary<string, string> GetPropertyValues()
        {
            // The keys are fixed and unique, so Add never meets a duplicate. BinaryType
            // are not reported.
            IDictionary<string, string> values = new Dictionary<string, string>();
            // <SourceTemplate name="GetPropertyValuesCompoundAlternativeTyped">
            values.Add("ID", this.ID.ToString());
            // Dates use a fixed, sortable text layout with microsecond precision, independent of
            // culture.
            values.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            values.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // Null strings are reported as empty strings, so readers never get null values.
            values.Add("ModifiedByUserName", this.ModifiedByUserName == null ? string.Empty : this.ModifiedByUserName);
            values.Add("EntityID", this.EntityID.ToString());
            values.Add("Hash", this.Hash == null ? string.Empty : this.Hash);




            // </SourceTemplate>
            return values;
        }



        public override Guid GetSingleReferenceID(string referenceName)
        {
            // <SourceTemplate name="GetSingleReferenceID">
            // </SourceTemplate>

            return Guid.Empty;

        }

        public override void Init(bool initOptional)
        {
            // <SourceTemplate name="InitReferencesAndOptional">
            // </SourceTemplate>
        }
        // <FactoryGenEquals>
        // When overriding Equals, make sure to check these elements:
        // 1) All primary properties,
        // 2) All foreign key properties,
        // 3) Navigational properties that hold rest of relationships: 1-1, 1-many relationships. 
        // Many-Many relationships are carried by ids collections so testing the relationship equality
        // needs to occur only in one of the 2 ends of the associations
        public override bool Equals(object obj)
        {
            BinaryDelete that = obj as BinaryDelete;
            // Child Properties are not compared; only scalar fields and the base object's fields
            // take part. Null strings are equal only to null.
            if (
                that != null
                &&
                base.Equals(that)
                &&
                this.EntityID.Equals(that.EntityID)
                &&
                (this.Hash == null ? that.Hash == null : this.Hash.Equals(that.Hash))
                &&
                this.BinaryType.Equals(that.BinaryType)
            ) return true;
            return false;
        }
        // will not compare this object with any of it's naviagation properties, only all primitive properties
        public override int GetHashCode()
        {
            // http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
            // http://msdn.microsoft.com/en-us/library/system.object.gethashcode.aspx
            return
                base.GetHashCode() ^
                this.EntityID.GetHashCode() * 397 ^
                (this.Hash == null ? 0 : this.Hash.GetHashCode()) * 397 ^
                this.BinaryType.GetHashCode() * 397;

                
        }
        // </FactoryGenEquals>

        // <SourceTemplate name="ValidatableImplementation">
        /* Validate against a validator object */
        public bool Validate(IValidator<BinaryDelete> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator is rejected before IsValid is reached.
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }

        // </SourceTemplate>


        // These set the same date for the model object and any child objects recursively
        // any reference to another aggregate root object will be ignored
        public override void Identify()
        {
            // The same identity, date or user name is pushed down to every child; Properties must
            // not be null when these run.
            base.Identify();


                foreach (var child in this.Properties)
                {  
                    child.Identify();  
                }

        }
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
  

                foreach (var child in this.Properties)
                {  
                    child.ModifyDate(modifyDate, modifyDateFlag);  
                }

        }
        public override void ModifyUserName(String modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
  

                foreach (var child in this.Properties)
                {  
                    child.ModifyUserName(modifiedByUserName);  
                }

        }

        // <SourceTemplate name="CopyRebuildableReferneceAndChildrensTyped">
        // setter for rebuilding reference
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {

        }
        // </SourceTemplate`>
    } // class BinaryDelete


}
