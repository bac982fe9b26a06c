/*
 * Stores the result of a sync rule check for one entity: the entity id and whether sync is
 * allowed. It has no links to other objects. The Immutable flag only decides whether setters write
 * their field or throw through InMemorySetException. ToMutable copies a frozen result into an
 * editable one.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Repository.Domain.Model
{
    public class InnerBinarySyncRuleEvaluation : AbstractRepositoryRootObject
    {
        #region Immutable
        /// <summary>
        /// Defaults to false, so a new result accepts setter calls until this is set to true.
        /// </summary>
        public bool Immutable;
        #endregion

        #region Private Attributes
        #region Internal Attributes
        /// <summary>
        /// No getter in this class reads it; ToMutable only carries the reference over to the copy.
        /// </summary>
        public Interfaces.ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public System.String _modifiedByUserName;
        public Guid _entityID;
        /// <summary>
        /// The constructor sets it to false, so a result that was never filled in reports sync as
        /// not allowed.
        /// </summary>
        public Boolean _isSyncAllowed;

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
            // Every setter accepts the write while mutable and otherwise throws the exception
            // InMemorySetException builds from the entity and field names.
            set
            {
                if (!Immutable)
                {
                    this._id = value;
                }
                else
                    throw InMemorySetException("BinarySyncRuleEvaluation", "id");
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
                    throw InMemorySetException("BinarySyncRuleEvaluation", "createdDate");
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
                    throw InMemorySetException("BinarySyncRuleEvaluation", "modifiedDate");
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
                    throw InMemorySetException("BinarySyncRuleEvaluation", "modifiedByUserName");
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
                // The entity id is stored as given; the setter does not check it against any other
                // object.
                if (!Immutable)
                {
                    this._entityID = value;
                }
                else
                    throw InMemorySetException("BinarySyncRuleEvaluation", "entityID");
            }
        }
        #endregion
        #region IsSyncAllowed Accessors
        public virtual Boolean IsSyncAllowed
        {
            get
            {
                return this._isSyncAllowed;
            }
            set
            {
                // Same guard as the other setters: a frozen result rejects the change with an
                // exception rather than ignoring it.
                if (!Immutable)
                {
                    this._isSyncAllowed = value;
                }
                else
                    throw InMemorySetException("BinarySyncRuleEvaluation", "isSyncAllowed");
            }
        }
        #endregion

        #endregion

        #region Constructors
        public InnerBinarySyncRuleEvaluation()
        {
            // Id and dates start at fixed defaults, and the user name starts empty rather than
            // null.
            this._id = new System.Guid();
            this._createdDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._isSyncAllowed = false;

        }
        #endregion

        #region Immutable Methods
        public InnerBinarySyncRuleEvaluation ToMutable()
        {

            // An editable result comes back unchanged, not copied, so writes through it reach the
            // caller's object.
            if (!Immutable) return this;

            // The initializer's setters run while the new object is still mutable. Because there
            // are no links, every value is copied directly, Privileges included, and Immutable =
            // false is set last.
            return new InnerBinarySyncRuleEvaluation
   {
       _cache = this._cache,
       ID = this.ID,
       CreatedDate = this.CreatedDate,
       ModifiedDate = this.ModifiedDate,
       ModifiedByUserName = this.ModifiedByUserName,
       EntityID = this.EntityID,
       IsSyncAllowed = this.IsSyncAllowed,
       Privileges = this.Privileges,
   Immutable = false
       };


        }
        #endregion

        #region GetRelatedObjectID(string propertyName)
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Without case labels, every name, null included, reaches the default Guid returned
            // below.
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
            // Built new on each call and returned empty.
            List<Tuple<Type, Guid>> list = new List<Tuple<Type, Guid>>();

            return list;
        }





        #endregion
    }
}
