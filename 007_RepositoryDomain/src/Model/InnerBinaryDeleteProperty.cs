/*
 * Represents one name/value pair attached to a binary delete record, with the same
 * mutable/immutable split used by the other model classes. While mutable, the setters write fields
 * and the BinaryDelete link returns the object stored in _BinaryDelete. Once Immutable is true,
 * setters throw through InMemorySetException and the link is looked up in _cache by
 * BinaryDeleteId. ToMutable turns a frozen instance back into an editable one.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Repository.Domain.Model
{
    public class InnerBinaryDeleteProperty : AbstractRepositoryObject
    {
        #region Immutable
        /// <summary>
        /// Defaults to false, so a new instance accepts setter calls until this is set to true.
        /// </summary>
        public bool Immutable;
        #endregion

        #region Private Attributes
        #region Internal Attributes
        public Interfaces.ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public System.String _modifiedByUserName;
        public System.String _name;
        public System.String _value;
        /// <summary>
        /// Parent object, used only while mutable; immutable reads ignore it and go through
        /// BinaryDeleteId instead.
        /// </summary>
        public BinaryDelete _BinaryDelete;
        /// <summary>
        /// Parent id, used for the cache lookup in immutable mode and changed through
        /// BinaryDeleteIdSetId.
        /// </summary>
        public Guid BinaryDeleteId;

        #endregion
        #endregion

        #region Public Accessors
        #region ID Accessors
        public override Guid ID
        {
            get
            {
                return this._id;
            }
            // Each setter allows the write only while mutable and otherwise throws the exception
            // InMemorySetException builds from the entity and field names.
            set
            {
                if (!Immutable)
                {
                    this._id = value;
                }
                else
                    throw InMemorySetException("BinaryDeleteProperty", "id");
            }
        }
        #endregion
        #region CreatedDate Accessors
        public override DateTime CreatedDate
        {
            get
            {
                return this._createdDate;
            }
            set
            {
                if (!Immutable)
                {
                    this._createdDate = value;
                }
                else
                    throw InMemorySetException("BinaryDeleteProperty", "createdDate");
            }
        }
        #endregion
        #region ModifiedDate Accessors
        public override DateTime ModifiedDate
        {
            get
            {
                return this._modifiedDate;
            }
            set
            {
                if (!Immutable)
                {
                    this._modifiedDate = value;
                }
                else
                    throw InMemorySetException("BinaryDeleteProperty", "modifiedDate");
            }
        }
        #endregion
        #region ModifiedByUserName Accessors
        public override System.String ModifiedByUserName
        {
            get
            {
                return this._modifiedByUserName;
            }
            set
            {
                if (!Immutable)
                {
                    this._modifiedByUserName = value;
                }
                else
                    throw InMemorySetException("BinaryDeleteProperty", "modifiedByUserName");
            }
        }
        #endregion

        #region Name Accessors
        public virtual System.String Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (!Immutable)
                {
                    this._name = value;
                }
                else
                    throw InMemorySetException("BinaryDeleteProperty", "name");
            }
        }
        #endregion
        #region Value Accessors
        public virtual System.String Value
        {
            get
            {
                return this._value;
            }
            set
            {
                if (!Immutable)
                {
                    this._value = value;
                }
                else
                    throw InMemorySetException("BinaryDeleteProperty", "value");
            }
        }
        #endregion
        #region BinaryDelete Accessors
        public virtual BinaryDelete BinaryDelete
        {
            get
            {
                // Frozen instances resolve the parent from the cache on every read, so two reads
                // can return different objects if the cache entry changes between them.
                if (Immutable)
                {
                    return _cache.Get<BinaryDelete>(this.BinaryDeleteId);
                }
                else
                {
                    return this._BinaryDelete;
                }
            }
            set
            {
                if (!Immutable)
                {
                    this._BinaryDelete = value;
                }
                else
                {
                    throw InMemorySetException("BinaryDeleteProperty", "BinaryDelete");
                }
            }
        }
        /// <summary>
        /// Assigns only when the id differs; unlike the property setters, it does not check
        /// Immutable, so the id used by the cache lookup can change on a frozen instance.
        /// </summary>
        public void BinaryDeleteIdSetId(Guid id)
        {
            if (this.BinaryDeleteId != id)
            {
                this.BinaryDeleteId = id;
            }
        }
        #endregion


        #endregion

        #region Constructors
        public InnerBinaryDeleteProperty()
        {
            // Id and dates start at fixed defaults, and the name, value and user name start as
            // empty strings rather than null.
            this._id = new System.Guid();
            this._createdDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._name = "";
            this._value = "";

        }
        #endregion

        #region Immutable Methods
        public InnerBinaryDeleteProperty ToMutable()
        {

            // An editable instance comes back unchanged rather than copied, so callers share it
            // with whoever passed it in.
            if (!Immutable) return this;

            // The object initializer runs its setters on an instance whose Immutable is still
            // false, so none of them throw. Reading this.BinaryDelete on a frozen source goes
            // through the cache, and the copy stores that parent object as returned, without
            // converting it with ToMutable.
            return new InnerBinaryDeleteProperty
   {
       _cache = this._cache,
       ID = this.ID,
       CreatedDate = this.CreatedDate,
       ModifiedDate = this.ModifiedDate,
       ModifiedByUserName = this.ModifiedByUserName,
       Name = this.Name,
       Value = this.Value,
       BinaryDelete = this.BinaryDelete,
   Immutable = false
       };


        }
        #endregion

        #region GetRelatedObjectID(string propertyName)
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Only a default branch exists, so every property name, null included, ends at the
            // default Guid below.
            switch (propertyName)
            {
                default:
                    break;
            }
            return new Guid();
        }
        #endregion

        #region GetRelatedSecurityEntities()
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // A fresh empty list is returned on each call; a caller adding to it does not affect
            // other calls.
            List<Tuple<Type, Guid>> list = new List<Tuple<Type, Guid>>();

            return list;
        }





        #endregion
    }
}
