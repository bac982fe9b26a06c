/*
 * Holds the log-verbosity part of a printing-service settings record, with two
 * ServiceLogVerbosityEnum levels and a link back to its owning PrintingServiceSettings. It uses
 * the same two-mode contract as the other model objects. While Immutable is false, properties use
 * their backing fields. While it is true, setters throw InMemorySetException and the
 * PrintingServiceSettings getter resolves PrintingServiceSettingsId through _cache. ToMutable
 * makes an editable copy of a frozen instance, and PrintingServiceSettingsIdSetId maintains the id
 * used for that lookup.
 */
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repository.Domain.Model
{
    public class InnerPrintingServiceSettingsLogVerbosity : AbstractRepositoryObject
    {
        /// <summary>
        /// Starts false; once set true, every setter in this class throws and the back-reference to
        /// the owning settings is read from _cache.
        /// </summary>
        public bool Immutable = false;

        /// <summary>
        /// Used only by the PrintingServiceSettings getter in immutable mode; ToMutable passes it
        /// on to the copy.
        /// </summary>
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Both enum fields start at Info in the constructor, and their setters store any enum
        /// value they receive, including values outside the named members.
        /// </summary>
        public ServiceLogVerbosityEnum _logVerbosityAuditActivity;
        public ServiceLogVerbosityEnum _logVerbosityService;

        public PrintingServiceSettings _PrintingServiceSettings;
        /// <summary>
        /// Lookup key for the owning settings while frozen; the PrintingServiceSettings setter does
        /// not touch it, so code that assigns the object must call PrintingServiceSettingsIdSetId
        /// separately if the cached path is to match.
        /// </summary>
        public Guid PrintingServiceSettingsId;

        public override Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("PrintingServiceSettingsLogVerbosity", "id");
                }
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
                if (Immutable)
                {
                    throw InMemorySetException("PrintingServiceSettingsLogVerbosity", "createdDate");
                }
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
                if (Immutable)
                {
                    throw InMemorySetException("PrintingServiceSettingsLogVerbosity", "modifiedDate");
                }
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
                if (Immutable)
                {
                    throw InMemorySetException("PrintingServiceSettingsLogVerbosity", "modifiedByUserName");
                }
                _modifiedByUserName = value;
            }
        }
        public virtual ServiceLogVerbosityEnum LogVerbosityAuditActivity
        {
            get
            {
                return _logVerbosityAuditActivity;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("PrintingServiceSettingsLogVerbosity", "logVerbosityAuditActivity");
                }
                _logVerbosityAuditActivity = value;
            }
        }
        public virtual ServiceLogVerbosityEnum LogVerbosityService
        {
            get
            {
                return _logVerbosityService;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("PrintingServiceSettingsLogVerbosity", "logVerbosityService");
                }
                _logVerbosityService = value;
            }
        }

        /// <summary>
        /// Required marks this back-reference for DataAnnotations validation; the getter performs
        /// no null check of its own.
        /// </summary>
        [Required]
        public virtual PrintingServiceSettings PrintingServiceSettings
        {
            get
            {
                if (Immutable)
                {
                    return _cache.Get<PrintingServiceSettings>(PrintingServiceSettingsId);
                }
                else
                {
                    return _PrintingServiceSettings;
                }

            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("PrintingServiceSettingsLogVerbosity", "PrintingServiceSettings");
                }
                _PrintingServiceSettings = value;
            }
        }
        /// <summary>
        /// Writes the id without checking Immutable, so a frozen instance can be pointed at a
        /// different cached owner; the next getter call then resolves the new id.
        /// </summary>
        public void PrintingServiceSettingsIdSetId(Guid id)
        {
            if (PrintingServiceSettingsId != id)
            {
                PrintingServiceSettingsId = id;
            }
        }

        /// <summary>
        /// New instances start editable with an empty id, SQLMinValue dates, an empty user name and
        /// both verbosity levels at Info; the owner reference and its id stay null and Guid.Empty.
        /// </summary>
        public InnerPrintingServiceSettingsLogVerbosity()
        {
            // Initialize primitive properties
            _id = default(Guid);
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _logVerbosityAuditActivity = ServiceLogVerbosityEnum.Info;
            _logVerbosityService = ServiceLogVerbosityEnum.Info;
        }

        /// <summary>
        /// An editable instance is returned as it is, so the result may be the same object that was
        /// passed in.
        /// </summary>
        public InnerPrintingServiceSettingsLogVerbosity ToMutable()
        {
            if (!Immutable)
            {
                return this;
            }
            // The fresh copy has Immutable false, so each assignment below goes through a setter
            // that accepts it.
            InnerPrintingServiceSettingsLogVerbosity mutableEntity = new InnerPrintingServiceSettingsLogVerbosity();
            mutableEntity._cache = _cache;
            mutableEntity.ID = ID;
            mutableEntity.CreatedDate = CreatedDate;
            mutableEntity.ModifiedDate = ModifiedDate;
            mutableEntity.ModifiedByUserName = ModifiedByUserName;
            mutableEntity.LogVerbosityAuditActivity = LogVerbosityAuditActivity;
            mutableEntity.LogVerbosityService = LogVerbosityService;
            // The owning settings object is copied as the cache returned it, not converted with
            // ToMutable, so the copy points at the same instance that is still frozen.
            mutableEntity.PrintingServiceSettings = PrintingServiceSettings;
            mutableEntity.Immutable = false;
            return mutableEntity;
        }

        /// <summary>
        /// Returns Guid.Empty whatever property name is passed.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Each call returns a new, empty list.
        /// </summary>
        public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new System.Collections.Generic.List<Tuple<Type, Guid>>();
        }
    }
}
