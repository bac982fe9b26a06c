/*
 * Records the sync state of one stream under one set of cloud credentials: a stream status enum
 * and the times the last sync started and last finished successfully, next to the standard ID and
 * audit fields. The Immutable flag picks the behaviour. While it is false, the property setters
 * store values and the CloudCredentials and Stream getters return the stored objects. While it is
 * true, every property setter throws the exception from InMemorySetException, and the two getters
 * look their objects up in the shared _cache by CloudCredentialsId and StreamId. ToMutable builds
 * an editable instance from a frozen one.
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
    public class InnerCloudStreamSyncStatus : AbstractRepositoryRootObject
    {
        public bool Immutable;
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Guid that the immutable CloudCredentials getter passes to the cache; it is written
        /// through CloudCredentialsIdSetId or directly, independently of _cloudCredentials.
        /// </summary>
        public Guid CloudCredentialsId;
        public CloudCredentials _cloudCredentials;
        public Guid StreamId;
        public Stream _stream;
        public SyncStreamStatusEnum _syncStreamStatus;
        public DateTime _syncLastStarted;
        public DateTime _syncLastSuccessfulEnded;
        public override Guid ID
        {
            get { return _id; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudStreamSyncStatus", "id");
                }
                _id = value;
            }
        }
        public override DateTime CreatedDate
        {
            get { return _createdDate; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudStreamSyncStatus", "createdDate");
                }
                _createdDate = value;
            }
        }
        public override DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudStreamSyncStatus", "modifiedDate");
                }
                _modifiedDate = value;
            }
        }
        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudStreamSyncStatus", "modifiedByUserName");
                }
                _modifiedByUserName = value;
            }
        }
        // This is needed so that we can set the reference id bypassing null
        // checks on the object
        public void CloudCredentialsIdSetId(Guid id)
        {
            // Writes only the Guid, only when it changes and without checking Immutable, so the
            // cache lookup of a frozen object can be repointed while the stored _cloudCredentials
            // stays as it was.
            if (CloudCredentialsId != id)
            {
                CloudCredentialsId = id;
            }
        }
        public virtual CloudCredentials CloudCredentials
        {
            get {
                if (Immutable) {
                    return _cache.Get<CloudCredentials>(CloudCredentialsId);
                }
                return _cloudCredentials;
            }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudStreamSyncStatus", "cloudCredentials");
                }
                _cloudCredentials = value;
            }
        }
        // This is needed so that we can set the reference id bypassing null
        // checks on the object
        public void StreamIdSetId(Guid id)
        {
            if (StreamId != id)
            {
                StreamId = id;
            }
        }
        public virtual Stream Stream
        {
            get {
                // On a frozen object the stream comes from the cache on each read, and _stream is
                // not consulted.
                if (Immutable) {
                    return _cache.Get<Stream>(StreamId);
                }
                return _stream;
            }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudStreamSyncStatus", "stream");
                }
                _stream = value;
            }
        }
        public virtual SyncStreamStatusEnum SyncStreamStatus
        {
            get { return _syncStreamStatus; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudStreamSyncStatus", "syncStreamStatus");
                }
                _syncStreamStatus = value;
            }
        }
        public virtual DateTime SyncLastStarted
        {
            get { return _syncLastStarted; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudStreamSyncStatus", "syncLastStarted");
                }
                _syncLastStarted = value;
            }
        }
        public virtual DateTime SyncLastSuccessfulEnded
        {
            get { return _syncLastSuccessfulEnded; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudStreamSyncStatus", "syncLastSuccessfulEnded");
                }
                _syncLastSuccessfulEnded = value;
            }
        }
        // Default constructor
        public InnerCloudStreamSyncStatus()
        {
            // A fresh record reads NeverSynced with both sync times at
            // DateTimeUtilities.SQLMinValue, and its ID is Guid.Empty until assigned.
            _id= new Guid();
            _createdDate= DateTimeUtilities.SQLMinValue;
            _modifiedDate= DateTimeUtilities.SQLMinValue;
            _modifiedByUserName= "";
            _syncStreamStatus= SyncStreamStatusEnum.NeverSynced;
            _syncLastStarted= DateTimeUtilities.SQLMinValue;
            _syncLastSuccessfulEnded= DateTimeUtilities.SQLMinValue;
        }

        // Mutable converter
        public InnerCloudStreamSyncStatus ToMutable()
        {
            // Mutable objects are returned unchanged and uncopied, so changes made through the
            // result reach this instance.
            if (!Immutable) {
                return this;
            }
            // Reads below go through this object's frozen getters and the cache, while writes go
            // to the new instance, which is mutable by default.
            InnerCloudStreamSyncStatus temp = new InnerCloudStreamSyncStatus();
            temp._cache = _cache;
            temp.ID =  ID;
            temp.CreatedDate =  CreatedDate;
            temp.ModifiedDate =  ModifiedDate;
            temp.ModifiedByUserName =  ModifiedByUserName;
            // Each reference is fetched only for a non-empty id and converted by its own
            // ToMutable; a null result stays null.
            if (CloudCredentialsId != Guid.Empty) {
                CloudCredentials p_CloudCredentials = this.CloudCredentials;
                temp.CloudCredentials = p_CloudCredentials != null ? p_CloudCredentials.ToMutable() : null;
            }
            if (StreamId != Guid.Empty) {
                Stream p_Stream = this.Stream;
                temp.Stream = p_Stream != null ? p_Stream.ToMutable() : null;
            }
            // The status and both timestamps are value types and copy straight across.
            temp.SyncStreamStatus =  SyncStreamStatus;
            temp.SyncLastStarted =  SyncLastStarted;
            temp.SyncLastSuccessfulEnded =  SyncLastSuccessfulEnded;
            // Privileges from the base object is carried over before the copy is marked mutable.
            temp.Privileges =  Privileges;
            temp.Immutable = false;
            return temp;
        }

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Guid.Empty for every property name.
            return Guid.Empty;
        }
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // A new empty list on each call, naming no security-related entities.
            return new List<Tuple<Type, Guid>>();
        }
    }
}
