/*
 * Holds one printing-service settings record that works in two modes, switched by the Immutable
 * flag. While Immutable is false, each property reads and writes its public backing field, and the
 * related LogVerbosity and PrintingService objects are held directly. Once Immutable is true,
 * every setter throws the exception built by InMemorySetException. The two relation getters then
 * stop using their fields and look up the shared _cache by LogVerbosityId or PrintingServiceId
 * instead. ToMutable turns such a frozen, cache-backed instance into a new editable one, and the
 * ...IdSetId methods maintain the ids those lookups use.
 */
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repository.Domain.Model
{
    public class InnerPrintingServiceSettings : AbstractRepositoryObject
    {
        /// <summary>
        /// Starts false, so a newly constructed object is editable; once true, every setter below
        /// throws and the relation getters read from _cache.
        /// </summary>
        public bool Immutable = false;

        /// <summary>
        /// Read only by the relation getters while Immutable is true, so an object that is never
        /// frozen can leave it unset.
        /// </summary>
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public int _workingSetSizeHiPct;

        /// <summary>
        /// Key for resolving LogVerbosity from _cache in immutable mode. The LogVerbosity setter
        /// writes only _logVerbosity, so this id and the held object are not updated together.
        /// </summary>
        public Guid LogVerbosityId;
        public PrintingServiceSettingsLogVerbosity _logVerbosity;

        public PrintingService _PrintingService;
        public Guid PrintingServiceId;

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
                    throw InMemorySetException("PrintingServiceSettings", "id");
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
                    throw InMemorySetException("PrintingServiceSettings", "createdDate");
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
                    throw InMemorySetException("PrintingServiceSettings", "modifiedDate");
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
                    throw InMemorySetException("PrintingServiceSettings", "modifiedByUserName");
                }
                _modifiedByUserName = value;
            }
        }
        public virtual int WorkingSetSizeHiPct
        {
            get
            {
                return _workingSetSizeHiPct;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("PrintingServiceSettings", "workingSetSizeHiPct");
                }
                _workingSetSizeHiPct = value;
            }
        }

        /// <summary>
        /// Changes only the id and has no Immutable check, so it also works on a frozen object and
        /// changes what the next LogVerbosity read fetches; passing the current id leaves the field
        /// as it is.
        /// </summary>
        public void LogVerbosityIdSetId(Guid id)
        {
            if (LogVerbosityId != id)
            {
                LogVerbosityId = id;
            }
        }
        public virtual PrintingServiceSettingsLogVerbosity LogVerbosity
        {
            get
            {
                if (Immutable)
                {
                    return _cache.Get<PrintingServiceSettingsLogVerbosity>(LogVerbosityId);
                }
                else
                {
                    return _logVerbosity;
                }

            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("PrintingServiceSettings", "logVerbosity");
                }
                _logVerbosity = value;
            }
        }
        /// <summary>
        /// The DataAnnotations Required attribute is for validators that honour it; the getter
        /// itself does no check and can return null.
        /// </summary>
        [Required]
        public virtual PrintingService PrintingService
        {
            get
            {
                if (Immutable)
                {
                    return _cache.Get<PrintingService>(PrintingServiceId);
                }
                else
                {
                    return _PrintingService;
                }

            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("PrintingServiceSettings", "PrintingService");
                }
                _PrintingService = value;
            }
        }
        public void PrintingServiceIdSetId(Guid id)
        {
            if (PrintingServiceId != id)
            {
                PrintingServiceId = id;
            }
        }

        /// <summary>
        /// Defaults for a new editable record: an empty id, both dates at SQLMinValue, an empty
        /// user name and a WorkingSetSizeHiPct of 5; relation fields and ids stay null and
        /// Guid.Empty.
        /// </summary>
        public InnerPrintingServiceSettings()
        {
            // Initialize primitive properties
            _id = default(Guid);
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _workingSetSizeHiPct = 5;
        }

        /// <summary>
        /// Returns this when the object is already editable, so callers can call it in either mode.
        /// Otherwise it builds a copy whose own Immutable starts false, which is why the setters
        /// below accept the values.
        /// </summary>
        public InnerPrintingServiceSettings ToMutable()
        {
            if (!Immutable)
            {
                return this;
            }
            InnerPrintingServiceSettings mutableEntity = new InnerPrintingServiceSettings();
            mutableEntity._cache = _cache;
            mutableEntity.ID = ID;
            mutableEntity.CreatedDate = CreatedDate;
            mutableEntity.ModifiedDate = ModifiedDate;
            mutableEntity.ModifiedByUserName = ModifiedByUserName;
            mutableEntity.WorkingSetSizeHiPct = WorkingSetSizeHiPct;
            // With an empty LogVerbosityId nothing is fetched and the copy's LogVerbosity stays
            // null. Otherwise the cached entry is converted with its own ToMutable, and a lookup
            // that yields null also leaves null.
            if (LogVerbosityId != Guid.Empty)
            {
                var _LogVerbosity = LogVerbosity;
                mutableEntity.LogVerbosity = (_LogVerbosity != null ? _LogVerbosity.ToMutable() : null);
            }
            // Assigned exactly as the cache lookup returned it, without ToMutable, so the copy and
            // the cache share that PrintingService object.
            mutableEntity.PrintingService = PrintingService;
            mutableEntity.Immutable = false;
            return mutableEntity;
        }

        /// <summary>
        /// Returns Guid.Empty for every property name, including null.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Builds a new empty list on each call, so a caller that changes the result does not
        /// affect later calls.
        /// </summary>
        public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new System.Collections.Generic.List<Tuple<Type, Guid>>();
        }
    }
}
