/*
 * Holds a named professional access group with the common ID, creation, modification and editor
 * fields. While Immutable is false, every property reads and writes its field. Once it is true,
 * every setter throws, and ToMutable is how callers get a writable copy. The type has no related
 * objects, so _cache is only carried into copies.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;

using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    public class InnerLicenseProfessionalAccessGroup : AbstractRepositoryRootObject
    {
        #region State
        /// <summary>
        /// When true, every setter throws; ToMutable yields a writable copy.
        /// </summary>
        public Boolean Immutable;
        public ICachedEntity _cache;
        #endregion

        #region private-fields
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _name;
        #endregion

        #region properties
        public override Guid ID
        {
            get { return this._id; }
            set
            {
                // Shared guard pattern: writes on an immutable instance throw the exception built
                // by InMemorySetException.
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessGroup", "id");
                this._id = value;
            }
        }

        public override DateTime CreatedDate
        {
            get { return this._createdDate; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessGroup", "createdDate");
                this._createdDate = value;
            }
        }

        public override DateTime ModifiedDate
        {
            get { return this._modifiedDate; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessGroup", "modifiedDate");
                this._modifiedDate = value;
            }
        }

        public override string ModifiedByUserName
        {
            get { return this._modifiedByUserName; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessGroup", "modifiedByUserName");
                this._modifiedByUserName = value;
            }
        }

        public virtual string Name
        {
            get { return this._name; }
            set
            {
                if(this.Immutable)
                    throw InMemorySetException("LicenseProfessionalAccessGroup", "name");
                this._name = value;
            }
        }
        #endregion

        #region constructor

        /// <summary>
        /// Dates start at SQLMinValue and strings start empty; ID is the empty Guid until assigned.
        /// </summary>
        public InnerLicenseProfessionalAccessGroup()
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
        /// Returns this if already mutable. Otherwise it copies every field, plus Privileges and
        /// _cache, into a new instance whose Immutable starts false, so the initializer's setters
        /// do not throw.
        /// </summary>
        public InnerLicenseProfessionalAccessGroup ToMutable() 
        {
            if(!this.Immutable)
                return this;
                    
            return new InnerLicenseProfessionalAccessGroup{
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                Name = this.Name,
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
