/*
 * Stores a single key and value string tied to a host name, plus the standard ID and audit fields,
 * with no references to other objects. Setters write fields while Immutable is false and throw the
 * exception from InMemorySetException once it is true. ToMutable turns a frozen object into an
 * editable copy by passing each value through the copy's setters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using EntityFramework.Extensions;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;

namespace Repository.Domain.Model
{
    public class InnerLocalConfig : AbstractRepositoryRootObject
    {
        /// <summary>
        /// Switches between editable fields and setters that throw; ToMutable sets it to false on
        /// the copy.
        /// </summary>
        public bool Immutable;
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _key;
        public string _value;
        public string _hostName;
        public override Guid ID
        {
            get { return _id; }
            set {
                if (Immutable) {
                    throw InMemorySetException("LocalConfig", "id");
                }
                _id = value;
            }
        }
        public override DateTime CreatedDate
        {
            get { return _createdDate; }
            set {
                if (Immutable) {
                    throw InMemorySetException("LocalConfig", "createdDate");
                }
                _createdDate = value;
            }
        }
        public override DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set {
                if (Immutable) {
                    throw InMemorySetException("LocalConfig", "modifiedDate");
                }
                _modifiedDate = value;
            }
        }
        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set {
                if (Immutable) {
                    throw InMemorySetException("LocalConfig", "modifiedByUserName");
                }
                _modifiedByUserName = value;
            }
        }
        public virtual string Key
        {
            get { return _key; }
            set {
                if (Immutable) {
                    throw InMemorySetException("LocalConfig", "key");
                }
                _key = value;
            }
        }
        public virtual string Value
        {
            get { return _value; }
            set {
                if (Immutable) {
                    throw InMemorySetException("LocalConfig", "value");
                }
                _value = value;
            }
        }
        public virtual string HostName
        {
            get { return _hostName; }
            set {
                if (Immutable) {
                    throw InMemorySetException("LocalConfig", "hostName");
                }
                _hostName = value;
            }
        }
        // Default constructor
        public InnerLocalConfig()
        {
            // Every string starts empty rather than null and both dates at
            // DateTimeUtilities.SQLMinValue; the ID is Guid.Empty until assigned.
            _id= new Guid();
            _createdDate= DateTimeUtilities.SQLMinValue;
            _modifiedDate= DateTimeUtilities.SQLMinValue;
            _modifiedByUserName= "";
            _key= "";
            _value= "";
            _hostName= "";
        }

        // Mutable converter
        public InnerLocalConfig ToMutable()
        {
            // An object that is already mutable is returned itself, not copied.
            if (!Immutable) {
                return this;
            }
            // Unlike the objects with references, this copy needs no cache lookups; the new
            // instance starts mutable, so its setters accept each value.
            InnerLocalConfig temp = new InnerLocalConfig();
            temp._cache = _cache;
            temp.ID =  ID;
            temp.CreatedDate =  CreatedDate;
            temp.ModifiedDate =  ModifiedDate;
            temp.ModifiedByUserName =  ModifiedByUserName;
            temp.Key =  Key;
            temp.Value =  Value;
            temp.HostName =  HostName;
            // Privileges from the base object is carried over too.
            temp.Privileges =  Privileges;
            temp.Immutable = false;
            return temp;
        }

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // No related object for any property name.
            return Guid.Empty;
        }
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // A new empty list on each call, so no security-related entities are named.
            return new List<Tuple<Type, Guid>>();
        }
    }
}
