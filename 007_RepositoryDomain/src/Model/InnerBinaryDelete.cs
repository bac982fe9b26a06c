/*
 * Holds one binary delete record (an entity id, a hash, a file type and a set of name/value
 * property children) and switches between two modes through the Immutable flag. While Immutable is
 * false, every setter writes its backing field and Properties returns the in-memory _properties
 * list. Once it is true, setters throw the exception built by InMemorySetException, and Properties
 * is resolved from _cache through the ids held in PropertiesIds. ToMutable is the way back: it
 * builds an editable copy and turns each cached child into its own mutable copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Repository.Domain.Model
{
    public class InnerBinaryDelete : AbstractRepositoryRootObject
    {
        #region Immutable
        /// <summary>
        /// A plain field that every setter and the Properties getter read on each call, so changing
        /// it changes their behaviour at once; it defaults to false, so a newly constructed
        /// instance accepts setter calls.
        /// </summary>
        public bool Immutable;
        #endregion

        #region Private Attributes
        #region Internal Attributes
        /// <summary>
        /// Lookup source for children in immutable mode; ToMutable hands the same reference to the
        /// copy.
        /// </summary>
        public Interfaces.ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public System.String _modifiedByUserName;
        public Guid _entityID;
        public System.String _hash;
        public FileTypeEnum _binaryType;
        /// <summary>
        /// Child ids, read only by the immutable Properties path and changed through the add/delete
        /// helpers, which all lock on this list object itself; the constructor does not assign it,
        /// and lock on a null reference throws ArgumentNullException, so it must be set before any
        /// of those members run.
        /// </summary>
        public IList<Guid> PropertiesIds; //<Composition> 
        /// <summary>
        /// Children used in mutable mode; the constructor starts it as an empty list, which
        /// ToMutable relies on when it appends copies.
        /// </summary>
        public List<BinaryDeleteProperty> _properties;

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
            // Same guard on every setter below: write only while mutable, otherwise throw the
            // exception InMemorySetException builds from the entity name and the field name.
            set
            {
                if (!Immutable)
                {
                    this._id = value;
                }
                else
                    throw InMemorySetException("BinaryDelete", "id");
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
                    throw InMemorySetException("BinaryDelete", "createdDate");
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
                    throw InMemorySetException("BinaryDelete", "modifiedDate");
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
                    throw InMemorySetException("BinaryDelete", "modifiedByUserName");
            }
        }
        #endregion


        #region EntityID Accessors
        public virtual Guid EntityID
        {
            get
            {
                return this._entityID;
            }
            set
            {
                if (!Immutable)
                {
                    this._entityID = value;
                }
                else
                    throw InMemorySetException("BinaryDelete", "entityID");
            }
        }
        #endregion
        #region Hash Accessors
        public virtual System.String Hash
        {
            get
            {
                return this._hash;
            }
            set
            {
                if (!Immutable)
                {
                    this._hash = value;
                }
                else
                    throw InMemorySetException("BinaryDelete", "hash");
            }
        }
        #endregion
        #region BinaryType Accessors
        public virtual FileTypeEnum BinaryType
        {
            get
            {
                return this._binaryType;
            }
            set
            {
                if (!Immutable)
                {
                    this._binaryType = value;
                }
                else
                    throw InMemorySetException("BinaryDelete", "binaryType");
            }
        }
        #endregion
        #region properties Accessors
        /// <summary>
        /// Contains and Add run under one lock, so two threads adding the same id cannot both pass
        /// the check; adding an id that is already present does nothing, so adding g twice leaves
        /// one g.
        /// </summary>
        public void PropertiesIdsAddId(Guid id)
        {
            lock (this.PropertiesIds)
            {
                if (!PropertiesIds.Contains(id))
                {
                    this.PropertiesIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Removing an id that is absent does nothing; IList.Remove drops only the first match,
        /// which is the only one when ids enter through PropertiesIdsAddId.
        /// </summary>
        public void PropertiesIdsDeleteId(Guid id)
        {
            lock (this.PropertiesIds)
            {
                if (PropertiesIds.Contains(id))
                {
                    this.PropertiesIds.Remove(id);
                  
                }
            }
        }
        public virtual List<BinaryDeleteProperty> Properties
        {
            get
            {
                // Immutable reads go to the cache on every call and ignore _properties; with
                // PropertiesIds holding a and b, the result is whatever _cache.Get returns for
                // those two ids.
                if (Immutable)
                {
                    lock (this.PropertiesIds)
                    {

                        return _cache.Get<BinaryDeleteProperty>(PropertiesIds);
                    }
                }
                else
                {
                    return this._properties;
                }
            }
            set
            {
                if (!Immutable)
                {
                    this._properties = value;
                }
                else
                {
                    throw InMemorySetException("BinaryDelete", "properties");
                }
            }
        }
        #endregion
        #endregion

        #region Constructors
        public InnerBinaryDelete()
        {
            // Id and dates start at fixed defaults (the default Guid value and the shared SQL
            // minimum date), and the strings start empty rather than null.
            this._id = new System.Guid();
            this._createdDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._hash = "";
            this._properties = new List<BinaryDeleteProperty>();

        }
        #endregion

        #region Immutable Methods
        public InnerBinaryDelete ToMutable()
        {

            // An editable instance is returned as is, not copied, so later writes through the
            // result also change the caller's object.
            if (!Immutable) return this;

            // The new instance's Immutable field is false by default, which is why the setter
            // calls that follow do not throw.
            InnerBinaryDelete newObject = new InnerBinaryDelete();

            newObject._cache = this._cache;
            newObject.ID = this.ID;
            newObject.CreatedDate = this.CreatedDate;
            newObject.ModifiedDate = this.ModifiedDate;
            newObject.ModifiedByUserName = this.ModifiedByUserName;
            newObject.EntityID = this.EntityID;
            newObject.Hash = this.Hash;
            newObject.BinaryType = this.BinaryType;

            // this.Properties is read from the cache here because the source is immutable, while
            // newObject.Properties is the constructor's empty list; each child is converted with
            // its own ToMutable before it is added.
            foreach (BinaryDeleteProperty p in this.Properties)
            {
                newObject.Properties.Add(p.ToMutable());
            }

            // The same Privileges value is assigned to the copy, and Immutable is set to false
            // explicitly after every field has been filled.
            newObject.Privileges = this.Privileges;
            newObject.Immutable = false;
            return newObject;
        }
        #endregion

        #region GetRelatedObjectID(string propertyName)
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // The switch has only a default branch, so every name, null included, falls through to
            // the default Guid returned below.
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
            // A new empty list is built on each call, so a caller that adds to it does not affect
            // later calls.
            List<Tuple<Type, Guid>> list = new List<Tuple<Type, Guid>>();

            return list;
        }





        #endregion
    }
}
