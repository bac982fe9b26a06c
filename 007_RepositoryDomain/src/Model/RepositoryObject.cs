/*
 * Defines the base for persisted entities: an abstract ID, audit dates and the modifying user. It
 * also has helpers to assign an ID, stamp dates and build the exceptions thrown by immutable
 * entities. Equality builds on the schema-path check of AbstractSchemaPathObject and adds every
 * audit field plus IdentifiedInternally, and Copy identifies the target after the base copy runs.
 * AbstractRepositoryRootObject adds a privileges array that takes no part in equality.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    using Garvovex.RulesEngine.Interfaces;
    using Garvovex.Sense.ExtendedFramework.Attributes;

    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;


    [DataContract]
    [DebuggerDisplay("[{GetType()}] ID={ID}")]
    public abstract class AbstractRepositoryObject: AbstractSchemaPathObject, IRepositoryObject, IResourceObject, IGeneratedRepositoryObject
    {
        /// <summary>
        /// If true, then the object was persistency identified internally, by the solution (Repository).
        /// This member is not to be sent outside the solution.
        /// </summary>
        [NotMapped]
        public bool IdentifiedInternally { get; private set; }

        [DataMember(Name = "id")]
        [Garvovex.RulesEngine.SecurityAccessible]
        public abstract Guid ID { get; set; }

        [DataMember(Name = "createdDate")]
        public abstract DateTime CreatedDate { get; set; }

        [DataMember(Name = "modifiedDate")]
        public abstract DateTime ModifiedDate { get; set; }

        [DataMember(Name = "modifiedByUserName")]
        public abstract string ModifiedByUserName { get; set; }

        /// <summary>
        /// This property has no DataMember attribute, so the data contract serializer skips it, as
        /// it does IdentifiedInternally.
        /// </summary>
        [NotMapped]
        [IsOptional]
        [DefaultValue(false)]
        public bool ImpactSecurityAccess { get; set; }


        protected AbstractRepositoryObject()
        {
            IdentifiedInternally = false;
        }

        /// <summary>
        /// Sets a new ID if ID isn't set yet.
        /// Flags the object as identified internally.
        /// To be reimplemented whe a child has its own ID.
        /// </summary>
        public virtual void Identify() 
        {
            // An ID already present is kept. The flag is set true either way, and only this method
            // and the constructor write it.
            if (ID == Guid.Empty)  
                ID = Guid.NewGuid();
            IdentifiedInternally = true;
        }

        public virtual void Init(bool initOptional)
        {
        }

        public virtual void ModifyDate(DateTime modifiedDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            // Example: with CreatedAndModifiedDate both dates become modifiedDate; with the
            // default flag, CreatedDate is left as it was.
            if (modifyDateFlag == ModifyDateFlag.CreatedAndModifiedDate)
            {
                CreatedDate = modifiedDate;
            }
            ModifiedDate = modifiedDate;
        }

        public virtual void ModifyUserName(string modifiedByUserName)
        {
            ModifiedByUserName = modifiedByUserName;
        }

        /// <summary>
        /// Checks run in order: schema path via the base, then ID, IdentifiedInternally, both dates
        /// and the user name. Because the flag is compared, an identified object and an otherwise
        /// identical unidentified one are not equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj is AbstractRepositoryObject repositoryObject)
            {
                if (base.Equals(repositoryObject))
                {
                    if (ID.Equals(repositoryObject.ID))
                    {
                        if (IdentifiedInternally.Equals(repositoryObject.IdentifiedInternally))
                        {
                            if (CreatedDate.Equals(repositoryObject.CreatedDate))
                            {
                                if (ModifiedDate.Equals(repositoryObject.ModifiedDate))
                                {
                                    if (ModifiedByUserName != null)
                                    {
                                        return ModifiedByUserName.Equals(repositoryObject.ModifiedByUserName);
                                    }
                                    else
                                    {
                                        return repositoryObject.ModifiedByUserName == null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each part is scaled by 397 and then XORed
            // in. The parts are the fields Equals compares, so equal objects hash alike.
            return base.GetHashCode()
                ^ ID.GetHashCode() * 397
                ^ IdentifiedInternally.GetHashCode() * 397
                ^ CreatedDate.GetHashCode() * 397
                ^ ModifiedDate.GetHashCode() * 397
                ^ (ModifiedByUserName != null ? ModifiedByUserName.GetHashCode() : 0) * 397;
        }

        /// <summary>
        /// Runs the base hook first, then calls Identify on the target when both are repository
        /// objects. The target gets a new ID only if its ID is still empty.
        /// </summary>
        public override void Copy(object fromObj, object toObj)
        {
            base.Copy(fromObj, toObj);
            AbstractRepositoryObject fromRepoObj = fromObj as AbstractRepositoryObject;
            AbstractRepositoryObject toRepoObj = toObj as AbstractRepositoryObject;
            if (fromRepoObj != null && toRepoObj != null)
            {
                toRepoObj.Identify();
            }
        }

        /// <summary>
        /// Delete, GetPropertyValues and GetSingleReferenceID throw NotSupportedException unless a
        /// subclass overrides them.
        /// </summary>
        public virtual void Delete()
        {
            throw new NotSupportedException();
        }
        
        public virtual IDictionary<string, string> GetPropertyValues() { throw new NotSupportedException(); }
        
        public abstract Guid GetRelatedObjectID(string PropertyName);
        
        public virtual Guid GetSingleReferenceID(string referenceName) { throw new NotSupportedException(); }
        
        /// <summary>
        /// Builds the exception but does not throw it; the caller throws it. Example: ("Widget",
        /// "name") gives "Updating immutable Widget.name is not allowed."
        /// </summary>
        public System.Exception InMemorySetException(string entytClassName, string propertyName)
        {
            return new System.Exception("Updating immutable @entityClassName.@propertyName is not allowed.".Replace("@entityClassName",entytClassName).Replace("@propertyName",propertyName));
        }

        /// <summary>
        /// Uses the same placeholder replacement as above, for the missing-cache message.
        /// </summary>
        public System.Exception InMemoryMissingCacheObjectException(string entytClassName)
        {
            return new System.Exception("Fail to convert @entityClassName to Immutable object due to missing EntityCache.".Replace("@entityClassName",entytClassName));
        }

        public abstract List<Tuple<Type, Guid>> GetSecurityRelatedEntities();
    }

    [DataContract]
    public abstract class AbstractRepositoryRootObject : AbstractRepositoryObject, IResourceRootObject
    {
        /// <summary>
        /// Serialized as privileges but not mapped. It is left out of Equals and GetHashCode, which
        /// here only add a type check and defer to the base.
        /// </summary>
        [NotMapped]
        [Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
        [DataMember(Name = "privileges")]
        public string[] Privileges { get; set; }

        public override bool Equals(Object obj)
        {
            if (obj is AbstractRepositoryRootObject repositoryObject)
            {
                return base.Equals(repositoryObject);
            }
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
    }
}
