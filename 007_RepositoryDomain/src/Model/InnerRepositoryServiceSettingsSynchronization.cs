/*
 * Holds the synchronization and snapshot interval settings that belong to one
 * RepositoryServiceSettings parent. It follows the same freeze rule as the other model classes
 * here: once Immutable is true, every setter throws and the parent reference is fetched from
 * _cache by RepositoryServiceSettingsId. ToMutable copies all values into a new editable instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repository.Domain.Model
{
    public class InnerRepositoryServiceSettingsSynchronization: AbstractRepositoryObject
    {
        /// <summary>
        /// Gives the three interval values fixed defaults and leaves Immutable false, so a new
        /// instance is editable.
        /// </summary>
        public InnerRepositoryServiceSettingsSynchronization() 
        {
			_id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            // SnapshotSizeInterval is a long, hence the L suffix on its default, while the other
            // two intervals are int. No range check is applied here or in the setters, so zero or
            // negative values are accepted.
            _synchronizationInterval = 15000;
            _snapshotTimeInterval = 14400;
            _snapshotSizeInterval = 10000L;
}


        /// <summary>
        /// When true, setters throw and RepositoryServiceSettings is read through _cache, which
        /// must then be set.
        /// </summary>
        public bool Immutable;
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public int _synchronizationInterval;
        public int _snapshotTimeInterval;
        public long _snapshotSizeInterval;
        public RepositoryServiceSettings _RepositoryServiceSettings;
        /// <summary>
        /// Plain public field outside the Immutable check; the frozen parent getter depends on it
        /// for its lookup.
        /// </summary>
        public Guid RepositoryServiceSettingsId;

        public override Guid ID 
        {
			get 
            {
                return _id;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsSynchronization", "id");
                _id = value;
            }
        }

        public override DateTime CreatedDate 
        {
			get 
            {
                return _createdDate;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsSynchronization", "createdDate");
                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate 
        {
			get 
            {
                return _modifiedDate;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsSynchronization", "modifiedDate");
                _modifiedDate = value;
            }
        }

        public override string ModifiedByUserName 
        {
			get 
            {
                return _modifiedByUserName;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsSynchronization", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }

        /// <summary>
        /// No setter in this class validates its value; only the Immutable flag can reject an
        /// assignment.
        /// </summary>
        public virtual int SynchronizationInterval 
        {
			get 
            {
                return _synchronizationInterval;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsSynchronization", "synchronizationInterval");
                _synchronizationInterval = value;
            }
        }

        public virtual int SnapshotTimeInterval 
        {
			get 
            {
                return _snapshotTimeInterval;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsSynchronization", "snapshotTimeInterval");
                _snapshotTimeInterval = value;
            }
        }

        public virtual long SnapshotSizeInterval 
        {
			get 
            {
                return _snapshotSizeInterval;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsSynchronization", "snapshotSizeInterval");
                _snapshotSizeInterval = value;
            }
        }

        [Required]
        public virtual RepositoryServiceSettings RepositoryServiceSettings 
        {
			get 
            {
                if (Immutable) {
                    // A frozen read needs _cache to be set; the _RepositoryServiceSettings field
                    // is ignored here.
                    return _cache.Get<RepositoryServiceSettings>(RepositoryServiceSettingsId);
                }
                return _RepositoryServiceSettings;
            }
            set 
            {
                if (Immutable) throw this.InMemorySetException("RepositoryServiceSettingsSynchronization", "RepositoryServiceSettings");
                _RepositoryServiceSettings = value;
            }
        }

        /// <summary>
        /// Writes only when the key differs; the outcome equals a plain assignment.
        /// </summary>
        public void RepositoryServiceSettingsIdSetId(Guid id)
        {
            if (this.RepositoryServiceSettingsId != id)
            {
                this.RepositoryServiceSettingsId = id;
            }
        }
        /// <summary>
        /// Returns this if not frozen. Otherwise it copies the intervals and audit values into a
        /// new instance through setters that accept the writes, since that instance is not frozen.
        /// The parent is shared through the cached reference.
        /// </summary>
        public InnerRepositoryServiceSettingsSynchronization ToMutable() {
            if (Immutable == false) return this;
            var _obj = new InnerRepositoryServiceSettingsSynchronization();
            _obj._cache = _cache;
            _obj.ID = ID;
            _obj.CreatedDate = CreatedDate;
            _obj.ModifiedDate = ModifiedDate;
            _obj.ModifiedByUserName = ModifiedByUserName;
            _obj.SynchronizationInterval = SynchronizationInterval;
            _obj.SnapshotTimeInterval = SnapshotTimeInterval;
            _obj.SnapshotSizeInterval = SnapshotSizeInterval;
            _obj.RepositoryServiceSettings = this.RepositoryServiceSettings;
            _obj.Immutable = false;
            return _obj;   
        }

        /// <summary>
        /// Only a default branch, so it returns Guid.Empty for any name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName) {
            switch(propertyName) {
            default: return Guid.Empty;
            }
        }

        /// <summary>
        /// Returns a fresh empty list on each call.
        /// </summary>
        public override List<Tuple<Type,Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type,Guid>>()
            {
            };
        }
    }
}
