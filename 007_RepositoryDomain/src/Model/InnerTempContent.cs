/*
 * Stores the fields of one content record as a domain object that can be locked read-only. The
 * fields cover owner, expiry, serve-once flag, storage location, blob id, size, file name, paths,
 * cache policy and serve options. Every property setter checks Immutable and throws the
 * InMemorySetException result once it is set, so a locked instance can only be read. While locked,
 * Owner is resolved through the shared _cache by OwnerId instead of the stored _owner field.
 * ToMutable is the way to edit a locked instance: it builds an unlocked copy whose Owner is itself
 * a mutable copy.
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
    public class InnerTempContent : AbstractRepositoryRootObject {

        /// <summary>
        /// When true, every property setter throws and Owner reads through _cache instead of
        /// _owner; the constructor leaves it false, so a new instance stays editable until a caller
        /// sets this field.
        /// </summary>
        public Boolean Immutable;
        /// <summary>
        /// Lookup source used only while Immutable is set; it must be assigned before Owner is read
        /// on a locked instance, and ToMutable hands the same reference to the copy.
        /// </summary>
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Key that the locked Owner getter resolves through _cache; it is a plain field with no
        /// Immutable guard, and the unlocked Owner getter ignores it.
        /// </summary>
        public Guid OwnerId;
        /// <summary>
        /// Backing value for Owner while unlocked; a locked instance never reads it.
        /// </summary>
        public User _owner;
        public DateTime _expirationDate;
        public bool _serveOnce;
        public string _anonymousOwnerUserId;
        public string _dataLocation;
        public Guid _blobId;
        public long _size;
        public string _fileName;
        public StaticContentDataTypeEnum _staticContentDataType;
        public string _logicalPath;
        public string _externalPath;
        public CachePolicyEnum _cachePolicy;
        public long _serveOptions;

        public override Guid ID {
            get{
                return _id;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","id");

                _id = value;
            }
        }

        public override DateTime CreatedDate {
            get{
                return _createdDate;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","createdDate");

                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate {
            get{
                return _modifiedDate;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","modifiedDate");

                _modifiedDate = value;
            }
        }

        public override string ModifiedByUserName {
            get{
                return _modifiedByUserName;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","modifiedByUserName");

                _modifiedByUserName = value;
            }
        }

        /// <summary>
        /// Assigns OwnerId only when it differs; there is no Immutable check, so on a locked
        /// instance this changes which User the Owner getter fetches from _cache.
        /// </summary>
        public void OwnerIdSetId(Guid id){
            if (OwnerId != id)
            {
                OwnerId = id;
            }
        }

        /// <summary>
        /// Locked instances return _cache.Get&lt;User&gt;(OwnerId) on every read, unlocked ones
        /// return _owner; the two sources are independent, so setting Owner does not touch OwnerId.
        /// </summary>
        public virtual User Owner {
            get
            {
                if(Immutable)
                {
                    return _cache.Get<User>(OwnerId);
                }
                else
                {
                    return _owner;
                }
            }
            set{
                if (Immutable)
                    throw InMemorySetException("TempContent","owner");

                _owner = value;
            }
        }

        public virtual DateTime ExpirationDate {
            get{
                return _expirationDate;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","expirationDate");

                _expirationDate = value;
            }
        }

        public virtual bool ServeOnce {
            get{
                return _serveOnce;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","serveOnce");

                _serveOnce = value;
            }
        }

        public virtual string AnonymousOwnerUserId {
            get{
                return _anonymousOwnerUserId;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","anonymousOwnerUserId");

                _anonymousOwnerUserId = value;
            }
        }

        public virtual string DataLocation {
            get{
                return _dataLocation;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","dataLocation");

                _dataLocation = value;
            }
        }

        public virtual Guid BlobId {
            get{
                return _blobId;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","blobId");

                _blobId = value;
            }
        }

        public virtual long Size {
            get{
                return _size;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","size");

                _size = value;
            }
        }

        public virtual string FileName {
            get{
                return _fileName;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","fileName");

                _fileName = value;
            }
        }

        public virtual StaticContentDataTypeEnum StaticContentDataType {
            get{
                return _staticContentDataType;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","staticContentDataType");

                _staticContentDataType = value;
            }
        }

        public virtual string LogicalPath {
            get{
                return _logicalPath;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","logicalPath");

                _logicalPath = value;
            }
        }

        public virtual string ExternalPath {
            get{
                return _externalPath;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","externalPath");

                _externalPath = value;
            }
        }

        public virtual CachePolicyEnum CachePolicy {
            get{
                return _cachePolicy;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","cachePolicy");

                _cachePolicy = value;
            }
        }

        public virtual long ServeOptions {
            get{
                return _serveOptions;
            }set{
                if (Immutable)
                    throw InMemorySetException("TempContent","serveOptions");

                _serveOptions = value;
            }
        }

        /// <summary>
        /// Gives each scalar a non-null default: empty Guid, DateTimeUtilities.SQLMinValue for the
        /// three dates, empty strings, File as data type, 0 serve options and -1 for size. BlobId,
        /// CachePolicy, OwnerId, _owner and _cache keep their language defaults, and Immutable
        /// stays false.
        /// </summary>
        public InnerTempContent(){
            _id = Guid.Empty;
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _expirationDate = DateTimeUtilities.SQLMinValue;
            _serveOnce = false;
            _anonymousOwnerUserId = "";
            _dataLocation = "";
            _size = -1;
            _fileName = "";
            _staticContentDataType = StaticContentDataTypeEnum.File;
            _logicalPath = "";
            _externalPath = "";
            _serveOptions = 0;
        }

        /// <summary>
        /// Returns this when already unlocked, so callers can edit the result either way but must
        /// not assume it is a new object.
        /// </summary>
        public InnerTempContent ToMutable(){
            if(!Immutable)
                return this;

            // The initializer runs its setters on a fresh instance whose Immutable is still false,
            // so none of them throw. Owner is read through this locked instance, from _cache by
            // OwnerId, and copied with ToMutable. An empty OwnerId skips the lookup, and a null
            // cache result also gives a null Owner. OwnerId is not assigned, so the copy's OwnerId
            // stays Guid.Empty.
            return new InnerTempContent(){
                _cache = _cache,
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                Owner = OwnerId != Guid.Empty ? Owner?.ToMutable() : null,
                ExpirationDate = ExpirationDate,
                ServeOnce = ServeOnce,
                AnonymousOwnerUserId = AnonymousOwnerUserId,
                DataLocation = DataLocation,
                BlobId = BlobId,
                Size = Size,
                FileName = FileName,
                StaticContentDataType = StaticContentDataType,
                LogicalPath = LogicalPath,
                ExternalPath = ExternalPath,
                CachePolicy = CachePolicy,
                ServeOptions = ServeOptions,
                Privileges = Privileges,
                Immutable = false
            };
        }

        /// <summary>
        /// Returns Guid.Empty for every property name, whatever is passed.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName) {
            return Guid.Empty;
        }

        /// <summary>
        /// Builds a new empty list on each call, so a caller adding to it does not affect later
        /// results.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
			return new List<Tuple<Type, Guid>>();
        }



    }



}
