/*
 * Stores one set of cloud credentials: a name, an owner user, a stream, an authentication id and
 * key, a cloud URI, a sync interval and an API path, together with lists of the per-app and
 * per-stream sync status records that belong to it. In mutable mode the setters write fields and
 * the getters return stored objects. In immutable mode every property setter throws, and
 * references and lists are resolved from the shared _cache by Guid. The authentication key is kept
 * encrypted in a private field and is decrypted only when AuthenticationKey is read. The two id
 * lists act as locks, so a cache read and an id addition or removal on the same list never
 * overlap.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using EntityFramework.Extensions;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;

namespace Repository.Domain.Model
{
    public class InnerCloudCredentials : AbstractRepositoryRootObject
    {
        public bool Immutable;
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _name;
        public Guid OwnerId;
        public User _owner;
        public Guid StreamId;
        public Stream _stream;
        public string _authenticationId;
        /// <summary>
        /// Holds the key in its encrypted form; it is private, and AuthenticationKeyString is the
        /// only accessor that touches it.
        /// </summary>
        private string _authenticationKey;
        public string _cloudUri;
        public int _syncInterval;
        public string _apiPath;
        public List<CloudAppSyncStatus> _CloudAppSyncStatuss;
        /// <summary>
        /// Ids of the CloudAppSyncStatus records; the immutable CloudAppSyncStatuss getter hands
        /// this list to the cache, and it is also the lock object for that getter and the add and
        /// delete helpers, so it must not be null when any of them runs.
        /// </summary>
        public IList<Guid> CloudAppSyncStatussIds;
        public List<CloudStreamSyncStatus> _CloudStreamSyncStatuss;
        public IList<Guid> CloudStreamSyncStatussIds;
        public override Guid ID
        {
            get { return _id; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "id");
                }
                _id = value;
            }
        }
        public override DateTime CreatedDate
        {
            get { return _createdDate; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "createdDate");
                }
                _createdDate = value;
            }
        }
        public override DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "modifiedDate");
                }
                _modifiedDate = value;
            }
        }
        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "modifiedByUserName");
                }
                _modifiedByUserName = value;
            }
        }
        public virtual string Name
        {
            get { return _name; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "name");
                }
                _name = value;
            }
        }
        // This is needed so that we can set the reference id bypassing null
        // checks on the object
        public void OwnerIdSetId(Guid id)
        {
            if (OwnerId != id)
            {
                OwnerId = id;
            }
        }
        public virtual User Owner
        {
            get {
                if (Immutable) {
                    return _cache.Get<User>(OwnerId);
                }
                return _owner;
            }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "owner");
                }
                _owner = value;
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
                if (Immutable) {
                    return _cache.Get<Stream>(StreamId);
                }
                return _stream;
            }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "stream");
                }
                _stream = value;
            }
        }
        public virtual string AuthenticationId
        {
            get { return _authenticationId; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "authenticationId");
                }
                _authenticationId = value;
            }
        }
        /// <summary>
        /// Reads and writes the stored encrypted string without going through EncryptionHelper; its
        /// Immutable check also guards the AuthenticationKey setter, which writes through this
        /// property.
        /// </summary>
        public string AuthenticationKeyString
        {
            get { return _authenticationKey; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "authenticationKey");
                }
                _authenticationKey= value;
            }
        }

        public virtual string AuthenticationKey {
            get {
                // Decrypts on every read, so the plain key is not kept in any field of this
                // object.
                var __decrypted = EncryptionHelper.Decrypt(AuthenticationKeyString);
                return __decrypted;
            }
            set {
                // Encrypts first and then goes through AuthenticationKeyString, so on a frozen
                // object the exception is thrown there after encryption.
                AuthenticationKeyString = EncryptionHelper.Encrypt(value);
            }
        }

        public bool ShouldSerializeAuthenticationKey()
        {
            // True when any of the lowest three bits of SerializationContext is set: a context of
            // 4 gives 4 & 7 = 4 and true, while 8 gives 8 & 7 = 0 and false.
            bool __result = ((int)SerializationContext & 7) != 0;
            return __result;
        }
        public virtual string CloudUri
        {
            get { return _cloudUri; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "cloudUri");
                }
                _cloudUri = value;
            }
        }
        public virtual int SyncInterval
        {
            get { return _syncInterval; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "syncInterval");
                }
                _syncInterval = value;
            }
        }
        public virtual string ApiPath
        {
            get { return _apiPath; }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "apiPath");
                }
                _apiPath = value;
            }
        }
        public virtual List<CloudAppSyncStatus> CloudAppSyncStatuss
        {
            get {
                List<CloudAppSyncStatus> __CloudAppSyncStatuss;
                if (Immutable) {
                    // The lock keeps CloudAppSyncStatussIdsAddId and
                    // CloudAppSyncStatussIdsDeleteId from changing the id list while the cache
                    // reads it; a mutable object skips the lock and returns its stored list.
                    lock (CloudAppSyncStatussIds) {
                        __CloudAppSyncStatuss = _cache.Get<CloudAppSyncStatus>(CloudAppSyncStatussIds);
                    }
                } else {
                    return _CloudAppSyncStatuss;
                }
                return __CloudAppSyncStatuss;
            }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "CloudAppSyncStatuss");
                }
                _CloudAppSyncStatuss = value;
            }
        }
        public void CloudAppSyncStatussIdsAddId(Guid id)
        {
            lock (CloudAppSyncStatussIds) {
                // Because ids already present are skipped, this helper never adds a duplicate, so
                // one Remove in the delete helper is enough to clear an id it added.
                if (!CloudAppSyncStatussIds.Contains(id)) {
                    CloudAppSyncStatussIds.Add(id);
                }
            }
        }
        public void CloudAppSyncStatussIdsDeleteId(Guid id)
        {
            lock (CloudAppSyncStatussIds) {
                // Deleting an id that is not in the list leaves the list unchanged.
                if (CloudAppSyncStatussIds.Contains(id)) {
                    CloudAppSyncStatussIds.Remove(id);
                }
            }
        }
        public virtual List<CloudStreamSyncStatus> CloudStreamSyncStatuss
        {
            get {
                List<CloudStreamSyncStatus> __CloudStreamSyncStatuss;
                if (Immutable) {
                    // Same locking as the app status list but on CloudStreamSyncStatussIds, so the
                    // two lists are guarded separately.
                    lock (CloudStreamSyncStatussIds) {
                        __CloudStreamSyncStatuss = _cache.Get<CloudStreamSyncStatus>(CloudStreamSyncStatussIds);
                    }
                } else {
                    return _CloudStreamSyncStatuss;
                }
                return __CloudStreamSyncStatuss;
            }
            set {
                if (Immutable) {
                    throw InMemorySetException("CloudCredentials", "CloudStreamSyncStatuss");
                }
                _CloudStreamSyncStatuss = value;
            }
        }
        public void CloudStreamSyncStatussIdsAddId(Guid id)
        {
            lock (CloudStreamSyncStatussIds) {
                if (!CloudStreamSyncStatussIds.Contains(id)) {
                    CloudStreamSyncStatussIds.Add(id);
                }
            }
        }
        public void CloudStreamSyncStatussIdsDeleteId(Guid id)
        {
            lock (CloudStreamSyncStatussIds) {
                if (CloudStreamSyncStatussIds.Contains(id)) {
                    CloudStreamSyncStatussIds.Remove(id);
                }
            }
        }
        // Default constructor
        public InnerCloudCredentials()
        {
            // ID is Guid.Empty, the dates are the SQL minimum, the name and authentication id are
            // empty, CloudUri and ApiPath get fixed defaults and SyncInterval is 3600; the key,
            // both collections and both id lists are left null.
            _id= new Guid();
            _createdDate= DateTimeUtilities.SQLMinValue;
            _modifiedDate= DateTimeUtilities.SQLMinValue;
            _modifiedByUserName= "";
            _name= "";
            _authenticationId= "";
            _cloudUri= "https://www.qlikcloud.com";
            _syncInterval= 3600;
            _apiPath= "api/v1/apps";
        }

        // Mutable converter
        public InnerCloudCredentials ToMutable()
        {
            // A mutable object returns itself, so the caller edits this instance directly.
            if (!Immutable) {
                return this;
            }
            // The copy is mutable from the start, so each setter below accepts its value; values
            // are read from this frozen object, whose getters use the cache.
            InnerCloudCredentials temp = new InnerCloudCredentials();
            temp._cache = _cache;
            temp.ID =  ID;
            temp.CreatedDate =  CreatedDate;
            temp.ModifiedDate =  ModifiedDate;
            temp.ModifiedByUserName =  ModifiedByUserName;
            temp.Name =  Name;
            // Owner and Stream are resolved only for non-empty ids, and each object found is made
            // mutable by its own ToMutable; a null result leaves the copy's reference null.
            if (OwnerId != Guid.Empty) {
                User p_Owner = Owner;
                temp.Owner = p_Owner != null ? p_Owner.ToMutable() : null;
            }
            if (StreamId != Guid.Empty) {
                Stream p_Stream = this.Stream;
                temp.Stream = p_Stream != null ? p_Stream.ToMutable() : null;
            }
            temp.AuthenticationId =  AuthenticationId;
            // The key is decrypted from this object and encrypted again for the copy, rather than
            // copied as the stored string.
            temp.AuthenticationKey = AuthenticationKey;
            temp.CloudUri =  CloudUri;
            temp.SyncInterval =  SyncInterval;
            temp.ApiPath =  ApiPath;
            // The status lists are assigned as the getters return them, built by the cache from
            // the id lists; unlike Owner and Stream, their items are not passed through ToMutable.
            temp.CloudAppSyncStatuss =  CloudAppSyncStatuss;
            temp.CloudStreamSyncStatuss =  CloudStreamSyncStatuss;
            temp.Privileges =  Privileges;
            temp.Immutable = false;
            return temp;
        }

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // No related object id is reported for any property name.
            return Guid.Empty;
        }
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Always a new, empty list, so no security-related entities are named.
            return new List<Tuple<Type, Guid>>();
        }
    }
}
