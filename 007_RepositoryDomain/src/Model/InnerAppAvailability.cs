/*
 * Holds one availability record that ties a server node configuration, an app and an app data
 * segment to a hash string, plus the standard ID and audit fields. The public Immutable flag picks
 * one of two modes. While it is false, property setters write their backing fields and the
 * reference getters return the stored objects. While it is true, every property setter throws the
 * exception built by InMemorySetException, and the three reference getters ignore the stored
 * objects and fetch from the shared _cache by the matching Guid field. ToMutable turns a frozen
 * object back into an editable one by building a new instance, copying values and resolving
 * references through the cache.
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
    public class InnerAppAvailability : AbstractRepositoryRootObject
    {
        /// <summary>
        /// Chooses between editable fields and cached read-only behaviour; in this class only
        /// ToMutable writes it, always to false on the copy.
        /// </summary>
        public bool Immutable;
        /// <summary>
        /// Lookup the reference getters use in immutable mode; ToMutable gives its copy this same
        /// instance.
        /// </summary>
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public Guid ServerNodeConfigurationId;
        public ServerNodeConfiguration _serverNodeConfiguration;
        public Guid AppId;
        public App _app;
        public Guid AppDataSegmentId;
        public AppDataSegment _appDataSegment;
        public string _hash;
        public override Guid ID
        {
            get { return _id; }
            set {
                if (Immutable) {
                    throw InMemorySetException("AppAvailability", "id");
                }
                _id = value;
            }
        }
        public override DateTime CreatedDate
        {
            get { return _createdDate; }
            set {
                if (Immutable) {
                    throw InMemorySetException("AppAvailability", "createdDate");
                }
                _createdDate = value;
            }
        }
        public override DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set {
                if (Immutable) {
                    throw InMemorySetException("AppAvailability", "modifiedDate");
                }
                _modifiedDate = value;
            }
        }
        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set {
                if (Immutable) {
                    throw InMemorySetException("AppAvailability", "modifiedByUserName");
                }
                _modifiedByUserName = value;
            }
        }
        // This is needed so that we can set the reference id bypassing null
        // checks on the object
        public void ServerNodeConfigurationIdSetId(Guid id)
        {
            // Assigns only when the id differs, skips the Immutable check and never touches
            // _serverNodeConfiguration, so the lookup id and the stored object are kept
            // independently.
            if (ServerNodeConfigurationId != id)
            {
                ServerNodeConfigurationId = id;
            }
        }
        public virtual ServerNodeConfiguration ServerNodeConfiguration
        {
            get {
                // A frozen object answers from the cache on every read, so the result follows the
                // cache rather than this instance; a mutable object ignores
                // ServerNodeConfigurationId here.
                if (Immutable) {
                    return _cache.Get<ServerNodeConfiguration>(ServerNodeConfigurationId);
                }
                return _serverNodeConfiguration;
            }
            set {
                if (Immutable) {
                    throw InMemorySetException("AppAvailability", "serverNodeConfiguration");
                }
                _serverNodeConfiguration = value;
            }
        }
        // This is needed so that we can set the reference id bypassing null
        // checks on the object
        public void AppIdSetId(Guid id)
        {
            if (AppId != id)
            {
                AppId = id;
            }
        }
        public virtual App App
        {
            get {
                if (Immutable) {
                    return _cache.Get<App>(AppId);
                }
                return _app;
            }
            set {
                if (Immutable) {
                    throw InMemorySetException("AppAvailability", "app");
                }
                _app = value;
            }
        }
        // This is needed so that we can set the reference id bypassing null
        // checks on the object
        public void AppDataSegmentIdSetId(Guid id)
        {
            if (AppDataSegmentId != id)
            {
                AppDataSegmentId = id;
            }
        }
        public virtual AppDataSegment AppDataSegment
        {
            get {
                if (Immutable) {
                    return _cache.Get<AppDataSegment>(AppDataSegmentId);
                }
                return _appDataSegment;
            }
            set {
                if (Immutable) {
                    throw InMemorySetException("AppAvailability", "appDataSegment");
                }
                _appDataSegment = value;
            }
        }
        public virtual string Hash
        {
            get { return _hash; }
            set {
                if (Immutable) {
                    throw InMemorySetException("AppAvailability", "hash");
                }
                _hash = value;
            }
        }
        // Default constructor
        public InnerAppAvailability()
        {
            // new Guid() is Guid.Empty, so a fresh object has no identity until ID is set; dates
            // start at DateTimeUtilities.SQLMinValue and strings start empty rather than null.
            _id= new Guid();
            _createdDate= DateTimeUtilities.SQLMinValue;
            _modifiedDate= DateTimeUtilities.SQLMinValue;
            _modifiedByUserName= "";
            _hash= "";
        }

        // Mutable converter
        public InnerAppAvailability ToMutable()
        {
            // A mutable object comes back as the same instance, not a copy, so edits to the result
            // change this object.
            if (!Immutable) {
                return this;
            }
            // The copy starts with Immutable false, so its setters below succeed, while reads from
            // this object go through its immutable getters and the cache.
            InnerAppAvailability temp = new InnerAppAvailability();
            temp._cache = _cache;
            temp.ID =  ID;
            temp.CreatedDate =  CreatedDate;
            temp.ModifiedDate =  ModifiedDate;
            temp.ModifiedByUserName =  ModifiedByUserName;
            // A reference is only resolved when its id is non-empty, and each resolved object is
            // converted by its own ToMutable; an empty id or a null result leaves the copy's
            // reference null.
            if (ServerNodeConfigurationId != Guid.Empty) {
                ServerNodeConfiguration p_ServerNodeConfiguration = this.ServerNodeConfiguration;
                temp.ServerNodeConfiguration = p_ServerNodeConfiguration != null ? p_ServerNodeConfiguration.ToMutable() : null;
            }
            if (AppId != Guid.Empty) {
                App p_App = this.App;
                temp.App = p_App != null ? p_App.ToMutable() : null;
            }
            if (AppDataSegmentId != Guid.Empty) {
                AppDataSegment p_AppDataSegment = this.AppDataSegment;
                temp.AppDataSegment = p_AppDataSegment != null ? p_AppDataSegment.ToMutable() : null;
            }
            temp.Hash =  Hash;
            temp.Privileges =  Privileges;
            temp.Immutable = false;
            return temp;
        }

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Reports no related object, whatever property name is passed, including null.
            return Guid.Empty;
        }
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Builds a new empty list on each call, so this entity names no related entities for
            // security checks.
            return new List<Tuple<Type, Guid>>();
        }
    }
}
