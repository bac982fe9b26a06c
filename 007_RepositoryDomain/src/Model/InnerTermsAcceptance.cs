/*
 * Stores one terms-acceptance record as a domain object that can be locked by setting Immutable:
 * the user, product level, addendum level, user name and accept time. A locked instance resolves
 * User through _cache by UserId and rejects writes through most setters. ToMutable yields an
 * editable copy. UserName and AcceptTime have no Immutable check and stay writable even when
 * locked.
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
    public class InnerTermsAcceptance : AbstractRepositoryRootObject {

        /// <summary>
        /// When true, the guarded setters throw and User is read through _cache; it starts false.
        /// </summary>
        public Boolean Immutable;
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Key for the locked User lookup; it is a public field not guarded by Immutable, and
        /// ToMutable does not carry it over, so a copy starts with Guid.Empty.
        /// </summary>
        public Guid UserId;
        public User _user;
        public LicenseProductLevel _productLevel;
        public LicenseAddendumLevel _addendumLevel;
        public string _userName;
        public DateTime _acceptTime;

        public override Guid ID {
            get{
                return _id;
            }set{
                if (Immutable)
                    throw InMemorySetException("TermsAcceptance","id");

                _id = value;
            }
        }

        public override DateTime CreatedDate {
            get{
                return _createdDate;
            }set{
                if (Immutable)
                    throw InMemorySetException("TermsAcceptance","createdDate");

                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate {
            get{
                return _modifiedDate;
            }set{
                if (Immutable)
                    throw InMemorySetException("TermsAcceptance","modifiedDate");

                _modifiedDate = value;
            }
        }

        public override string ModifiedByUserName {
            get{
                return _modifiedByUserName;
            }set{
                if (Immutable)
                    throw InMemorySetException("TermsAcceptance","modifiedByUserName");

                _modifiedByUserName = value;
            }
        }

        /// <summary>
        /// Assigns UserId only on change and bypasses Immutable, so it redirects the cached User
        /// lookup of a locked instance.
        /// </summary>
        public void UserIdSetId(Guid id){
            if (UserId != id)
            {
                UserId = id;
            }
        }

        /// <summary>
        /// Locked instances return _cache.Get&lt;User&gt;(UserId), which needs _cache assigned;
        /// unlocked ones return the stored _user, which UserId does not affect.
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
                    return _user;
                }
            }
            set{
                if (Immutable)
                    throw InMemorySetException("TermsAcceptance","user");

                _user = value;
            }
        }

        public virtual LicenseProductLevel ProductLevel {
            get{
                return _productLevel;
            }set{
                if (Immutable)
                    throw InMemorySetException("TermsAcceptance","productLevel");

                _productLevel = value;
            }
        }

        public virtual LicenseAddendumLevel AddendumLevel {
            get{
                return _addendumLevel;
            }set{
                if (Immutable)
                    throw InMemorySetException("TermsAcceptance","addendumLevel");

                _addendumLevel = value;
            }
        }

        /// <summary>
        /// Unlike the other properties, this setter has no Immutable check, so the value can be
        /// written on a locked instance; AcceptTime below behaves the same way.
        /// </summary>
        public virtual string UserName {
            get{
                return _userName;
            }set{
                _userName = value;
            }
        }

        public virtual DateTime AcceptTime {
            get{
                return _acceptTime;
            }set{
                _acceptTime = value;
            }
        }

        /// <summary>
        /// ProductLevel and AddendumLevel are not set here and keep their language defaults;
        /// UserName starts empty and AcceptTime starts at DateTimeUtilities.SQLMinValue.
        /// </summary>
        public InnerTermsAcceptance(){
            _id = Guid.Empty;
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _userName = "";
            _acceptTime = DateTimeUtilities.SQLMinValue;
        }

        /// <summary>
        /// Returns this when already unlocked, otherwise a new unlocked instance.
        /// </summary>
        public InnerTermsAcceptance ToMutable(){
            if(!Immutable)
                return this;

            // Setters run on a fresh unlocked instance, so none throw. User comes from the cache
            // lookup on this locked instance and is turned into a mutable copy; an empty UserId
            // skips the lookup and leaves User null.
            return new InnerTermsAcceptance(){
                _cache = _cache,
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                User = UserId != Guid.Empty ? User?.ToMutable() : null,
                ProductLevel = ProductLevel,
                AddendumLevel = AddendumLevel,
                UserName = UserName,
                AcceptTime = AcceptTime,
                Privileges = Privileges,
                Immutable = false
            };
        }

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
