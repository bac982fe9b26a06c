/*
 * Stores one user attribute as a lockable domain object: its type, value, external id and the User
 * it belongs to. Each setter throws the InMemorySetException result once Immutable is set. A
 * locked instance resolves User through _cache by UserId instead of the stored _User field.
 * ToMutable produces an unlocked copy with the same values.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.ExtendedFramework;
using System.ComponentModel.DataAnnotations;
using Repository.Domain.Model.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Repository.Domain.Model
{
    public class InnerUserAttribute : AbstractRepositoryObject {

        /// <summary>
        /// When true, every property setter throws and User is read through _cache; it starts
        /// false.
        /// </summary>
        public Boolean Immutable;
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _attributeType;
        public string _attributeValue;
        public string _externalId;
        /// <summary>
        /// Backing value for User while unlocked; a locked instance never reads it.
        /// </summary>
        public User _User;
        /// <summary>
        /// Key for the locked User lookup; it is a plain field that UserIdSetId or a direct write
        /// can change even when locked.
        /// </summary>
        public Guid UserId;

        public override Guid ID {
            get{
                return _id;
            }set{
                if (Immutable)
                    throw InMemorySetException("UserAttribute","id");

                _id = value;
            }
        }

        public override DateTime CreatedDate {
            get{
                return _createdDate;
            }set{
                if (Immutable)
                    throw InMemorySetException("UserAttribute","createdDate");

                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate {
            get{
                return _modifiedDate;
            }set{
                if (Immutable)
                    throw InMemorySetException("UserAttribute","modifiedDate");

                _modifiedDate = value;
            }
        }

        public override string ModifiedByUserName {
            get{
                return _modifiedByUserName;
            }set{
                if (Immutable)
                    throw InMemorySetException("UserAttribute","modifiedByUserName");

                _modifiedByUserName = value;
            }
        }

        public virtual string AttributeType {
            get{
                return _attributeType;
            }set{
                if (Immutable)
                    throw InMemorySetException("UserAttribute","attributeType");

                _attributeType = value;
            }
        }

        public virtual string AttributeValue {
            get{
                return _attributeValue;
            }set{
                if (Immutable)
                    throw InMemorySetException("UserAttribute","attributeValue");

                _attributeValue = value;
            }
        }

        public virtual string ExternalId {
            get{
                return _externalId;
            }set{
                if (Immutable)
                    throw InMemorySetException("UserAttribute","externalId");

                _externalId = value;
            }
        }

        /// <summary>
        /// Locked instances call _cache.Get&lt;User&gt;(UserId) on every read, which needs _cache
        /// assigned; unlocked ones return the stored _User, which UserId does not affect.
        /// </summary>
        public virtual User User {
            get
            {
                if(Immutable)
                {
                    return _cache.Get<User>(UserId);
                }
                else
                {
                    return _User;
                }
            }
            set{
                if (Immutable)
                    throw InMemorySetException("UserAttribute","User");

                _User = value;
            }
        }

        /// <summary>
        /// Assigns UserId only on change; there is no Immutable check, so it redirects the cached
        /// lookup of a locked instance.
        /// </summary>
        public void UserIdSetId(Guid id){
            if (UserId != id)
            {
                UserId = id;
            }
        }

        /// <summary>
        /// _attributeType defaults to "Group"; UserId, _User and _cache keep their language
        /// defaults, and Immutable stays false.
        /// </summary>
        public InnerUserAttribute(){
            _id = Guid.Empty;
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _attributeType = "Group";
            _attributeValue = "";
            _externalId = "";
        }

        /// <summary>
        /// Returns this when already unlocked, otherwise builds a new unlocked instance.
        /// </summary>
        public InnerUserAttribute ToMutable(){
            if(!Immutable)
                return this;

            // User is copied as the object returned by the locked getter, without ToMutable and
            // without an empty-UserId check, so the cache lookup runs even for Guid.Empty. UserId
            // is not assigned on the copy.
            return new InnerUserAttribute(){
                _cache = _cache,
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                AttributeType = AttributeType,
                AttributeValue = AttributeValue,
                ExternalId = ExternalId,
                User = User,
                Immutable = false
            };
        }

        /// <summary>
        /// Returns Guid.Empty for every property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName) {
            return Guid.Empty;
        }

        /// <summary>
        /// Builds a new empty list on each call; no related entities are reported.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
			return new List<Tuple<Type, Guid>>();
        }

    }

}
