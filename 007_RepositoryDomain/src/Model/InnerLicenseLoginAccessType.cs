/*
 * Holds one login access type record: a name, three access-type counters, a token count and the
 * usages tied to it. The Immutable flag sets how an instance behaves. While it is false,
 * properties read and write their backing fields. Once it is true, guarded setters throw, and the
 * usages list is looked up through _cache from LicenseLoginAccessUsagesIds. The Add/Delete id
 * methods keep that id list up to date under a lock, and ToMutable turns an immutable instance
 * into a writable copy before edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;

using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    public class InnerLicenseLoginAccessType : AbstractRepositoryRootObject
    {
        #region State
        /// <summary>
        /// When true, guarded setters throw and the usages come from _cache by id rather than from
        /// the backing field; ToMutable is the way back to a writable object.
        /// </summary>
        public Boolean Immutable;
        /// <summary>
        /// Lookup source used only in immutable mode; ToMutable hands it unchanged to each copy.
        /// </summary>
        public ICachedEntity _cache;
        #endregion

        #region private-fields
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _name;
        public int _usedAccessTypes;
        public int _remainingAccessTypes;
        public int _assignedAccessTypes;
        public int _assignedTokens;
        public List<LicenseLoginAccessUsage> _LicenseLoginAccessUsages;
        /// <summary>
        /// Ids read in immutable mode; the list itself is the lock object for every access here.
        /// The constructor does not set it, so it must be assigned before the Add/Delete methods or
        /// the immutable getter run, because locking null throws.
        /// </summary>
        public IList< Guid> LicenseLoginAccessUsagesIds;
        #endregion

        #region properties
        public override Guid ID
        {
            get { return this._id; }
            set
            {
                // Shared guard: an immutable instance rejects the write by throwing the exception
                // built by InMemorySetException, named with the entity and field.
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessType", "id");
                this._id = value;
            }
        }

        public override DateTime CreatedDate
        {
            get { return this._createdDate; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessType", "createdDate");
                this._createdDate = value;
            }
        }

        public override DateTime ModifiedDate
        {
            get { return this._modifiedDate; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessType", "modifiedDate");
                this._modifiedDate = value;
            }
        }

        public override string ModifiedByUserName
        {
            get { return this._modifiedByUserName; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessType", "modifiedByUserName");
                this._modifiedByUserName = value;
            }
        }

        public virtual string Name
        {
            get { return this._name; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessType", "name");
                this._name = value;
            }
        }

        /// <summary>
        /// This setter and the next two have no Immutable check, so these counters can also be
        /// written on an immutable instance.
        /// </summary>
        public virtual int UsedAccessTypes
        {
            get { return this._usedAccessTypes; }
            set { this._usedAccessTypes = value; }
        }

        public virtual int RemainingAccessTypes
        {
            get { return this._remainingAccessTypes; }
            set { this._remainingAccessTypes = value; }
        }

        public virtual int AssignedAccessTypes
        {
            get { return this._assignedAccessTypes; }
            set { this._assignedAccessTypes = value; }
        }

        public virtual int AssignedTokens
        {
            get { return this._assignedTokens; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessType", "assignedTokens");
                this._assignedTokens = value;
            }
        }

        /// <summary>
        /// Mutable reads return the held list. Immutable reads ask _cache for the items whose ids
        /// are in LicenseLoginAccessUsagesIds, holding that list's lock so Add/Delete cannot change
        /// it mid-lookup.
        /// </summary>
        public virtual List<LicenseLoginAccessUsage> LicenseLoginAccessUsages
        {
            get
            {
                if(!this.Immutable)
                    return this._LicenseLoginAccessUsages;
                lock(this.LicenseLoginAccessUsagesIds)
                {
                    return this._cache.Get<LicenseLoginAccessUsage>(this.LicenseLoginAccessUsagesIds);
                }
            }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseLoginAccessType", "LicenseLoginAccessUsages");
                this._LicenseLoginAccessUsages = value;
            }
        }

        /// <summary>
        /// Adds the id only if it is absent, so adding the same Guid twice leaves one entry; the
        /// check and the add share one lock.
        /// </summary>
        public void LicenseLoginAccessUsagesIdsAddId(Guid id)
        {
            lock(this.LicenseLoginAccessUsagesIds)
            {
                if(!this.LicenseLoginAccessUsagesIds.Contains(id))
                    this.LicenseLoginAccessUsagesIds.Add(id);
            }
        }

        /// <summary>
        /// Removes the id if it is present; an absent id is a no-op.
        /// </summary>
        public void LicenseLoginAccessUsagesIdsDeleteId(Guid id)
        {
            lock(this.LicenseLoginAccessUsagesIds)
            {
                if(this.LicenseLoginAccessUsagesIds.Contains(id))
                    this.LicenseLoginAccessUsagesIds.Remove(id);
            }
        }
        #endregion

        #region constructor

        /// <summary>
        /// Dates start at DateTimeUtilities.SQLMinValue and strings start empty; the counters keep
        /// 0 and ID keeps the empty Guid.
        /// </summary>
        public InnerLicenseLoginAccessType()
            : base()
        {
            this._id = default(Guid);
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._name = "";
            
        }

        #endregion constructor

        #region clone
        /// <summary>
        /// Returns this when already mutable. The new object's Immutable starts false, so the
        /// guarded setters in the initializer succeed. The usages list is whatever the immutable
        /// getter returns; its items are not converted with ToMutable.
        /// </summary>
        public InnerLicenseLoginAccessType ToMutable() 
        {
            if(!this.Immutable)
                return this;
                    
            return new InnerLicenseLoginAccessType{
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                Name = this.Name,
                UsedAccessTypes = this.UsedAccessTypes,
                RemainingAccessTypes = this.RemainingAccessTypes,
                AssignedAccessTypes = this.AssignedAccessTypes,
                AssignedTokens = this.AssignedTokens,
                LicenseLoginAccessUsages = this.LicenseLoginAccessUsages,
                Privileges = this.Privileges,
                Immutable = false
            };
        }
        #endregion

        #region value-copy
        #endregion value-copy
        
        #region GetRelatedObjectID
        /// <summary>
        /// Returns Guid.Empty for any property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        #endregion

        #region get security entities
        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var result = new List<Tuple<Type, Guid>>();

            return result;
        }
        #endregion
    }
}
