/*
 * Tracks one binary download: its state, the file reference, chunk availability, bytes downloaded,
 * progress, size, hash, attempt count and time, file type, and a set of name/value property
 * children. The Immutable flag selects the mode. While it is false, setters write fields and
 * Properties returns _properties. When it is true, setters throw through InMemorySetException and
 * Properties is built from _cache using PropertiesIds. ToMutable copies a frozen record, with each
 * cached child turned into a mutable copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Repository.Domain.Model
{
    public class InnerBinaryDownload : AbstractRepositoryRootObject
    {
        #region Immutable
        /// <summary>
        /// A plain field read by every setter and by the Properties getter on each call; it
        /// defaults to false, so a new record accepts writes.
        /// </summary>
        public bool Immutable;
        #endregion

        #region Private Attributes
        #region Internal Attributes
        /// <summary>
        /// Source used for children once the record is frozen; ToMutable hands the copy the same
        /// reference.
        /// </summary>
        public Interfaces.ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public System.String _modifiedByUserName;
        /// <summary>
        /// No default is set in the constructor, so a new record starts with the enum's zero value.
        /// </summary>
        public StateEnum _state;
        public Guid _fileReferenceID;
        /// <summary>
        /// Stored as an opaque string; nothing in this class parses or checks it.
        /// </summary>
        public System.String _chunkAvailability;
        /// <summary>
        /// Counts bytes as a long; the setter accepts any value, including negative values or one
        /// smaller than before.
        /// </summary>
        public long _downloadedBytes;
        /// <summary>
        /// Held as a string, not a number, and never derived from DownloadedBytes and Size here; a
        /// caller must keep the two in step.
        /// </summary>
        public System.String _progressPercent;
        /// <summary>
        /// Starts at -1 in the constructor rather than 0.
        /// </summary>
        public long _size;
        public System.String _hash;
        public DateTime _downloadAttemptTime;
        /// <summary>
        /// An int set only through its setter; nothing here increments it or limits its range.
        /// </summary>
        public int _downloadAttempts;
        public FileTypeEnum _binaryType;
        /// <summary>
        /// Child ids, locked by the add/delete helpers and by the immutable Properties read; the
        /// constructor leaves it unassigned, and lock on null throws ArgumentNullException, so it
        /// must be assigned before those members are used.
        /// </summary>
        public IList<Guid> PropertiesIds; //<Composition> 
        /// <summary>
        /// Children used while mutable; created empty in the constructor so ToMutable can append to
        /// it.
        /// </summary>
        public List<BinaryDownloadProperty> _properties;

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
            // Setter pattern shared by every field: write while mutable, otherwise throw the
            // exception that InMemorySetException builds from the entity and field names.
            set
            {
                if (!Immutable)
                {
                    this._id = value;
                }
                else
                    throw InMemorySetException("BinaryDownload", "id");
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
                    throw InMemorySetException("BinaryDownload", "createdDate");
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
                    throw InMemorySetException("BinaryDownload", "modifiedDate");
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
                    throw InMemorySetException("BinaryDownload", "modifiedByUserName");
            }
        }
        #endregion
        #region State Accessors
        public virtual StateEnum State
        {
            get
            {
                return this._state;
            }
            set
            {
                if (!Immutable)
                {
                    this._state = value;
                }
                else
                    throw InMemorySetException("BinaryDownload", "state");
            }
        }
        #endregion
        #region FileReferenceID Accessors
        public virtual Guid FileReferenceID
        {
            get
            {
                return this._fileReferenceID;
            }
            set
            {
                if (!Immutable)
                {
                    this._fileReferenceID = value;
                }
                else
                    throw InMemorySetException("BinaryDownload", "fileReferenceID");
            }
        }
        #endregion
        #region ChunkAvailability Accessors
        public virtual System.String ChunkAvailability
        {
            get
            {
                return this._chunkAvailability;
            }
            set
            {
                if (!Immutable)
                {
                    this._chunkAvailability = value;
                }
                else
                    throw InMemorySetException("BinaryDownload", "chunkAvailability");
            }
        }
        #endregion
        #region DownloadedBytes Accessors
        public virtual long DownloadedBytes
        {
            get
            {
                return this._downloadedBytes;
            }
            // No check against Size: a value above Size, or above -1 while Size still holds its
            // default, is stored as given.
            set
            {
                if (!Immutable)
                {
                    this._downloadedBytes = value;
                }
                else
                    throw InMemorySetException("BinaryDownload", "downloadedBytes");
            }
        }
        #endregion
        #region ProgressPercent Accessors
        public virtual System.String ProgressPercent
        {
            get
            {
                return this._progressPercent;
            }
            set
            {
                if (!Immutable)
                {
                    this._progressPercent = value;
                }
                else
                    throw InMemorySetException("BinaryDownload", "progressPercent");
            }
        }
        #endregion
        #region Size Accessors
        public virtual long Size
        {
            get
            {
                return this._size;
            }
            set
            {
                if (!Immutable)
                {
                    this._size = value;
                }
                else
                    throw InMemorySetException("BinaryDownload", "size");
            }
        }
        #endregion
        #region Hash Accessors
        public virtual System.String Hash
        {
            get
            {
                return this._hash;
            }
            set
            {
                if (!Immutable)
                {
                    this._hash = value;
                }
                else
                    throw InMemorySetException("BinaryDownload", "hash");
            }
        }
        #endregion
        #region DownloadAttemptTime Accessors
        public virtual DateTime DownloadAttemptTime
        {
            get
            {
                return this._downloadAttemptTime;
            }
            set
            {
                if (!Immutable)
                {
                    this._downloadAttemptTime = value;
                }
                else
                    throw InMemorySetException("BinaryDownload", "downloadAttemptTime");
            }
        }
        #endregion
        #region DownloadAttempts Accessors
        public virtual int DownloadAttempts
        {
            get
            {
                return this._downloadAttempts;
            }
            // Whatever value the caller passes is stored; any increment, reset or cap has to
            // happen in the caller.
            set
            {
                if (!Immutable)
                {
                    this._downloadAttempts = value;
                }
                else
                    throw InMemorySetException("BinaryDownload", "downloadAttempts");
            }
        }
        #endregion
        #region BinaryType Accessors
        public virtual FileTypeEnum BinaryType
        {
            get
            {
                return this._binaryType;
            }
            set
            {
                if (!Immutable)
                {
                    this._binaryType = value;
                }
                else
                    throw InMemorySetException("BinaryDownload", "binaryType");
            }
        }
        #endregion
        #region properties Accessors
        /// <summary>
        /// The lock makes the Contains test and the Add one step relative to other lockers of this
        /// list; a second add of the same id does nothing.
        /// </summary>
        public void PropertiesIdsAddId(Guid id)
        {
            lock (this.PropertiesIds)
            {
                if (!PropertiesIds.Contains(id))
                {
                    this.PropertiesIds.Add(id);
                }
            }
        }

        /// <summary>
        /// An id that is not present is ignored; otherwise the first, and through
        /// PropertiesIdsAddId the only, match is removed.
        /// </summary>
        public void PropertiesIdsDeleteId(Guid id)
        {
            lock (this.PropertiesIds)
            {
                if (PropertiesIds.Contains(id))
                {
                    this.PropertiesIds.Remove(id);
                  
                }
            }
        }
        public virtual List<BinaryDownloadProperty> Properties
        {
            get
            {
                // Frozen records rebuild their children from the cache on every read, under the
                // same lock as the add/delete helpers, so the ids cannot change while _cache.Get
                // reads them.
                if (Immutable)
                {
                    lock (this.PropertiesIds)
                    {

                        return _cache.Get<BinaryDownloadProperty>(PropertiesIds);
                    }
                }
                else
                {
                    return this._properties;
                }
            }
            set
            {
                if (!Immutable)
                {
                    this._properties = value;
                }
                else
                {
                    throw InMemorySetException("BinaryDownload", "properties");
                }
            }
        }
        #endregion
        #endregion

        #region Constructors
        public InnerBinaryDownload()
        {
            // Dates, including DownloadAttemptTime, start at the shared SQL minimum date, strings
            // start empty rather than null, counts start at 0 and Size starts at -1.
            this._id = new System.Guid();
            this._createdDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._chunkAvailability = "";
            this._downloadedBytes = 0;
            this._progressPercent = "";
            this._size = -1;
            this._hash = "";
            this._downloadAttemptTime = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._downloadAttempts = 0;
            // Mutable children start as an empty list; PropertiesIds gets no list here.
            this._properties = new List<BinaryDownloadProperty>();

        }
        #endregion

        #region Immutable Methods
        public InnerBinaryDownload ToMutable()
        {

            // A record that is already editable is returned as is, so no copy is made and edits
            // reach the original.
            if (!Immutable) return this;

            // The new record starts mutable because a bool field defaults to false, which lets the
            // setters that follow run without throwing.
            InnerBinaryDownload newObject = new InnerBinaryDownload();

            newObject._cache = this._cache;
            newObject.ID = this.ID;
            newObject.CreatedDate = this.CreatedDate;
            newObject.ModifiedDate = this.ModifiedDate;
            newObject.ModifiedByUserName = this.ModifiedByUserName;
            newObject.State = this.State;
            newObject.FileReferenceID = this.FileReferenceID;
            newObject.ChunkAvailability = this.ChunkAvailability;
            newObject.DownloadedBytes = this.DownloadedBytes;
            newObject.ProgressPercent = this.ProgressPercent;
            newObject.Size = this.Size;
            newObject.Hash = this.Hash;
            newObject.DownloadAttemptTime = this.DownloadAttemptTime;
            newObject.DownloadAttempts = this.DownloadAttempts;
            newObject.BinaryType = this.BinaryType;

            // Reads the frozen children through the cache and adds a ToMutable copy of each to the
            // new record's empty list; with two cached children, the copy ends with two mutable
            // children in the same order that _cache.Get returned them.
            foreach (BinaryDownloadProperty p in this.Properties)
            {
                newObject.Properties.Add(p.ToMutable());
            }

            // Privileges is passed over by assignment, and Immutable is set to false explicitly
            // only after all fields are in place.
            newObject.Privileges = this.Privileges;
            newObject.Immutable = false;
            return newObject;
        }
        #endregion

        #region GetRelatedObjectID(string propertyName)
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // No case labels exist, so every property name, null included, falls through to the
            // default Guid returned below.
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
            // Returns a newly built empty list each time, so callers cannot share state through
            // it.
            List<Tuple<Type, Guid>> list = new List<Tuple<Type, Guid>>();

            return list;
        }





        #endregion
    }
}
