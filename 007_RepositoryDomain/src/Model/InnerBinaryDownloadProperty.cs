/*
 * Represents one name/value pair belonging to a binary download record. While the Immutable flag
 * is false, the setters write fields and the BinaryDownload link returns _BinaryDownload. Once the
 * flag is true, setters throw through InMemorySetException and the link is fetched from _cache by
 * BinaryDownloadId. ToMutable gives back an editable instance.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Repository.Domain.Model
{
    public class InnerBinaryDownloadProperty : AbstractRepositoryObject
    {
        #region Immutable
        /// <summary>
        /// Defaults to false, so a newly built pair accepts setter calls until this is set.
        /// </summary>
        public bool Immutable;
        #endregion

        #region Private Attributes
        #region Internal Attributes
        /// <summary>
        /// Used only by the BinaryDownload getter in immutable mode; ToMutable passes the same
        /// reference to the copy.
        /// </summary>
        public Interfaces.ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public System.String _modifiedByUserName;
        public System.String _name;
        public System.String _value;
        /// <summary>
        /// Parent object for mutable mode; ignored once Immutable is true.
        /// </summary>
        public BinaryDownload _BinaryDownload;
        /// <summary>
        /// Parent id for immutable mode; it is only read by the cache lookup and written directly
        /// or through BinaryDownloadIdSetId.
        /// </summary>
        public Guid BinaryDownloadId;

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
            // Every setter accepts the write only while mutable and otherwise throws the exception
            // InMemorySetException builds from the entity and field names.
            set
            {
                if (!Immutable)
                {
                    this._id = value;
                }
                else
                    throw InMemorySetException("BinaryDownloadProperty", "id");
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
                    throw InMemorySetException("BinaryDownloadProperty", "createdDate");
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
                    throw InMemorySetException("BinaryDownloadProperty", "modifiedDate");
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
                    throw InMemorySetException("BinaryDownloadProperty", "modifiedByUserName");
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
                    throw InMemorySetException("BinaryDownloadProperty", "name");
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
                    throw InMemorySetException("BinaryDownloadProperty", "value");
            }
        }
        #endregion
        #region BinaryDownload Accessors
        public virtual BinaryDownload BinaryDownload
        {
            get
            {
                // Frozen pairs fetch their parent from the cache on every read instead of keeping
                // a reference, so the result follows the current cache contents.
                if (Immutable)
                {
                    return _cache.Get<BinaryDownload>(this.BinaryDownloadId);
                }
                else
                {
                    return this._BinaryDownload;
                }
            }
            set
            {
                if (!Immutable)
                {
                    this._BinaryDownload = value;
                }
                else
                {
                    throw InMemorySetException("BinaryDownloadProperty", "BinaryDownload");
                }
            }
        }
        /// <summary>
        /// Skips the assignment when the id is unchanged; it does not look at Immutable, so the
        /// lookup id can still be changed after the pair is frozen.
        /// </summary>
        public void BinaryDownloadIdSetId(Guid id)
        {
            if (this.BinaryDownloadId != id)
            {
                this.BinaryDownloadId = id;
            }
        }
        #endregion


        #endregion

        #region Constructors
        public InnerBinaryDownloadProperty()
        {
            // Id and dates start at fixed defaults, and the name, value and user name start empty
            // rather than null.
            this._id = new System.Guid();
            this._createdDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._name = "";
            this._value = "";

        }
        #endregion

        #region Immutable Methods
        public InnerBinaryDownloadProperty ToMutable()
        {

            // Already editable: the same instance is returned, so a caller editing the result
            // edits the original too.
            if (!Immutable) return this;

            // Setters in the initializer run while the new pair is still mutable, so none of them
            // throw. On a frozen source, this.BinaryDownload is read through the cache, and the
            // parent object found there is stored in the copy's _BinaryDownload as is, not
            // converted with ToMutable.
            return new InnerBinaryDownloadProperty
   {
       _cache = this._cache,
       ID = this.ID,
       CreatedDate = this.CreatedDate,
       ModifiedDate = this.ModifiedDate,
       ModifiedByUserName = this.ModifiedByUserName,
       Name = this.Name,
       Value = this.Value,
       BinaryDownload = this.BinaryDownload,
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
            // A new empty list on each call, so nothing added by one caller is seen by another.
            List<Tuple<Type, Guid>> list = new List<Tuple<Type, Guid>>();

            return list;
        }





        #endregion
    }
}
