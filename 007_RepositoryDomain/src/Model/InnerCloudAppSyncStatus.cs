/*
 * Records the sync state of one app under one set of cloud credentials: a status enum and the
 * times the last sync started and last ended successfully, alongside the standard ID and audit
 * fields. The public Immutable flag splits its behaviour in two. While it is false, every property
 * setter stores its value and the CloudCredentials and App getters return the stored objects. Once
 * it is true, every property setter throws the exception from InMemorySetException, and those two
 * getters resolve their objects from the shared _cache by CloudCredentialsId and AppId. ToMutable
 * is the route back to an editable object, copying the values into a new instance.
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
    public class InnerCloudAppSyncStatus : AbstractRepositoryRootObject
    {
        public bool Immutable;
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public Guid CloudCredentialsId;
        public CloudCredentials _cloudCredentials;
        public Guid AppId;
        public App _app;
        /// <summary>
        /// Starts as NeverSynced in the constructor, while both timestamps start at
        /// DateTimeUtilities.SQLMinValue, so a fresh record reads as never synced with both times
        /// at that minimum.
        /// </summary>
        public SyncAppStatusEnum _syncAppStatus;
        public DateTime _syncLastStarted;
        public DateTime _syncLastSuccessfulEnded;
        public override Guid ID
        {
            get { return _id; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudAppSyncStatus", "id");
                }
                _id = value;
            }
        }
        public override DateTime CreatedDate
        {
            get { return _createdDate; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudAppSyncStatus", "createdDate");
                }
                _createdDate = value;
            }
        }
        public override DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudAppSyncStatus", "modifiedDate");
                }
                _modifiedDate = value;
            }
        }
        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudAppSyncStatus", "modifiedByUserName");
                }
                _modifiedByUserName = value;
            }
        }
        // This is needed so that we can set the reference id bypassing null
        // checks on the object
        public void CloudCredentialsIdSetId(Guid id)
        {
            // Changes only the Guid that the immutable CloudCredentials getter looks up; because
            // it skips the Immutable check it works on frozen objects too, and it leaves
            // _cloudCredentials as it is.
            if (CloudCredentialsId != id)
            {
                CloudCredentialsId = id;
            }
        }
        public virtual CloudCredentials CloudCredentials
        {
            get {
                if (Immutable) {
                    // Each read on a frozen object is a fresh cache lookup; the stored
                    // _cloudCredentials field plays no part in immutable mode.
                    return _cache.Get<CloudCredentials>(CloudCredentialsId);
                }
                return _cloudCredentials;
            }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudAppSyncStatus", "cloudCredentials");
                }
                _cloudCredentials = value;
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
                    throw InMemorySetException("CloudAppSyncStatus", "app");
                }
                _app = value;
            }
        }
        public virtual SyncAppStatusEnum SyncAppStatus
        {
            get { return _syncAppStatus; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudAppSyncStatus", "syncAppStatus");
                }
                _syncAppStatus = value;
            }
        }
        public virtual DateTime SyncLastStarted
        {
            get { return _syncLastStarted; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudAppSyncStatus", "syncLastStarted");
                }
                _syncLastStarted = value;
            }
        }
        public virtual DateTime SyncLastSuccessfulEnded
        {
            get { return _syncLastSuccessfulEnded; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudAppSyncStatus", "syncLastSuccessfulEnded");
                }
                _syncLastSuccessfulEnded = value;
            }
        }
        // Default constructor
        public InnerCloudAppSyncStatus()
        {
            // new Guid() equals Guid.Empty, so the ID must be assigned before the record
            // identifies anything.
            _id= new Guid();
            _createdDate= DateTimeUtilities.SQLMinValue;
            _modifiedDate= DateTimeUtilities.SQLMinValue;
            _modifiedByUserName= "";
            _syncAppStatus= SyncAppStatusEnum.NeverSynced;
            _syncLastStarted= DateTimeUtilities.SQLMinValue;
            _syncLastSuccessfulEnded= DateTimeUtilities.SQLMinValue;
        }

        // Mutable converter
        public InnerCloudAppSyncStatus ToMutable()
        {
            // No copy is made for a mutable object: callers get this instance back and share every
            // change.
            if (!Immutable) {
                return this;
            }
            // The new instance is mutable by default, which is what lets the property setters
            // below run without throwing.
            InnerCloudAppSyncStatus temp = new InnerCloudAppSyncStatus();
            temp._cache = _cache;
            temp.ID =  ID;
            temp.CreatedDate =  CreatedDate;
            temp.ModifiedDate =  ModifiedDate;
            temp.ModifiedByUserName =  ModifiedByUserName;
            // Each reference is copied only when its id is non-empty; the object is taken from the
            // cache through this frozen getter and then converted by its own ToMutable, and a null
            // result stays null.
            if (CloudCredentialsId != Guid.Empty) {
                CloudCredentials p_CloudCredentials = this.CloudCredentials;
                temp.CloudCredentials = p_CloudCredentials != null ? p_CloudCredentials.ToMutable() : null;
            }
            if (AppId != Guid.Empty) {
                App p_App = this.App;
                temp.App = p_App != null ? p_App.ToMutable() : null;
            }
            // The enum and both timestamps are value types, so the copy gets independent values.
            temp.SyncAppStatus =  SyncAppStatus;
            temp.SyncLastStarted =  SyncLastStarted;
            temp.SyncLastSuccessfulEnded =  SyncLastSuccessfulEnded;
            temp.Privileges =  Privileges;
            temp.Immutable = false;
            return temp;
        }

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Returns Guid.Empty for every property name.
            return Guid.Empty;
        }
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // A fresh empty list on each call; no related entities are reported for security.
            return new List<Tuple<Type, Guid>>();
        }
    }
}
