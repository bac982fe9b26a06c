/*
 * Holds one engine service's settings record as a repository object that can be switched between a
 * mutable and a frozen state. Every property reads its backing field, and most setters first check
 * the public Immutable flag and throw when it is set, so a caller fills the object in while it is
 * mutable and then sets Immutable to freeze it. While frozen, the related EngineService is not
 * read from its field but looked up in the shared _cache by EngineServiceId, so _cache must be
 * assigned before freezing. ToMutable turns a frozen instance back into an editable copy, and the
 * constructor supplies a default for every setting. Listener ports are kept as one delimited
 * string and exposed as an integer array that is parsed again on each read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Derives from AbstractRepositoryObject and overrides its ID, date and user name properties
    /// and its two related-entity queries; the exception thrown on a frozen write comes from the
    /// inherited InMemorySetException helper. Immutable is a plain public field that starts false
    /// and is consulted only by property setters and by the EngineService getter, so writing a
    /// backing field directly is never checked.
    /// </summary>
    public class InnerEngineServiceSettings : AbstractRepositoryObject
    {
        //immutability infrastructure  
        public bool Immutable;
        /// <summary>
        /// _cache is read only by the EngineService getter while Immutable is true; if it is null
        /// at that point the getter throws a NullReferenceException. ToMutable hands the same cache
        /// reference to the copy it builds.
        /// </summary>
        public Interfaces.ICachedEntity _cache;

        //public field declarations
        public Guid _id;
        /// <summary>
        /// Both dates start at DateTimeUtilities.SQLMinValue in the constructor, and the overriding
        /// properties simply expose these fields.
        /// </summary>
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public String _modifiedByUserName;
        /// <summary>
        /// The only private field, so the stored port text can change only through
        /// ListenerPortsString or ListenerPorts, and both of those paths pass the Immutable check.
        /// It holds port numbers joined by the three-character separator ":,:", for example
        /// "4747:,:4748".
        /// </summary>
        private String _listenerPorts;
        public Boolean _overlayDocuments;
        public Int32 _autosaveInterval;
        public Int32 _documentTimeout;
        public String _tableFilesDirectory;
        public String _documentDirectory;
        public Int32 _genericUndoBufferMaxSize;
        public Boolean _qvLogEnabled;
        public Int32 _globalLogMinuteInterval;
        /// <summary>
        /// The two audit verbosities use AuditActivityLogVerbosityEnum and start at Basic, while
        /// the eleven service log verbosities below use ServiceLogVerbosityEnum and start at Info
        /// or Off.
        /// </summary>
        public AuditActivityLogVerbosityEnum _auditActivityLogVerbosity;
        public AuditActivityLogVerbosityEnum _auditSecurityLogVerbosity;
        public ServiceLogVerbosityEnum _serviceLogVerbosity;
        public ServiceLogVerbosityEnum _systemLogVerbosity;
        public ServiceLogVerbosityEnum _performanceLogVerbosity;
        public ServiceLogVerbosityEnum _httpTrafficLogVerbosity;
        public ServiceLogVerbosityEnum _externalServicesLogVerbosity;
        public ServiceLogVerbosityEnum _qixPerformanceLogVerbosity;
        public ServiceLogVerbosityEnum _auditLogVerbosity;
        public ServiceLogVerbosityEnum _sessionLogVerbosity;
        public ServiceLogVerbosityEnum _trafficLogVerbosity;
        public ServiceLogVerbosityEnum _sseLogVerbosity;
        public Boolean _allowDataLineage;
        public Int32 _workingSetSizeLoPct;
        public Int32 _workingSetSizeHiPct;
        public Int32 _workingSetSizeMode;
        public Double _cpuThrottlePercentage;
        public Boolean _standardReload;
        /// <summary>
        /// Each core mask comes as a pair: a Persisted field whose property setter honours
        /// Immutable, and a plain field whose property setter does not, so the plain values can
        /// still be assigned on a frozen instance. The constructor starts all sixteen at -1.
        /// </summary>
        public Int32 _maxCoreMaskPersisted;
        public Int32 _maxCoreMask;
        public Int32 _maxCoreMaskHiPersisted;
        public Int32 _maxCoreMaskHi;
        public Int32 _maxCoreMaskGrp1Persisted;
        public Int32 _maxCoreMaskGrp1;
        public Int32 _maxCoreMaskGrp1HiPersisted;
        public Int32 _maxCoreMaskGrp1Hi;
        public Int32 _maxCoreMaskGrp2Persisted;
        public Int32 _maxCoreMaskGrp2;
        public Int32 _maxCoreMaskGrp2HiPersisted;
        public Int32 _maxCoreMaskGrp2Hi;
        public Int32 _maxCoreMaskGrp3Persisted;
        public Int32 _maxCoreMaskGrp3;
        public Int32 _maxCoreMaskGrp3HiPersisted;
        public Int32 _maxCoreMaskGrp3Hi;
        public Int32 _objectTimeLimitSec;
        public Int32 _exportTimeLimitSec;
        public Int32 _reloadTimeLimitSec;
        public Boolean _createSearchIndexOnReloadEnabled;
        public String _customSettings;
        /// <summary>
        /// The three memory limits are Int64, so they can hold values beyond the Int32 range used
        /// by the time limits; their setters store any value without range checks.
        /// </summary>
        public Int64 _hyperCubeMemoryLimit;
        public Int64 _exportMemoryLimit;
        public Int64 _reloadMemoryLimit;
        public Int32 _qrsHttpNotificationPort;
        /// <summary>
        /// Returned by the EngineService getter only while the object is mutable. Assigning
        /// EngineService writes this field alone and leaves EngineServiceId unchanged, while the
        /// frozen getter uses only the id.
        /// </summary>
        public EngineService _EngineService;
        /// <summary>
        /// Starts as Guid.Empty. It is written either directly or through EngineServiceIdSetId, and
        /// neither path checks Immutable.
        /// </summary>
        public Guid EngineServiceId;
        //public simple properties
        public override Guid ID
        {
            get { return _id; }
            // Like every guarded setter here, it passes the entity name "EngineServiceSettings"
            // and the camel-case property name to InMemorySetException and throws the result
            // before the field is written, so a rejected write leaves the old value in place.
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "id");
                _id = value;
            }
        }

        public override DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "createdDate");
                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "modifiedDate");
                _modifiedDate = value;
            }
        }

        public override String ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }

        /// <summary>
        /// Raw, undelimited-by-array form of the listener ports: reading returns the stored text as
        /// is, and writing is guarded by Immutable like the other settings.
        /// </summary>
        public String ListenerPortsString
        {
            get { return _listenerPorts; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "listenerPorts");
                _listenerPorts = value;
            }
        }

        public virtual Int32[] ListenerPorts
        {
            // Parses ListenerPortsString on every read and returns a new array each time: it
            // splits on ":,:", drops empty pieces and converts each remaining piece with the
            // invariant culture. For "4747:,::,:4748" the pieces are "4747", "" and "4748"; the
            // empty one is dropped and the result is {4747, 4748}. An empty string gives an empty
            // array and a null string throws NullReferenceException. A piece that is not an
            // integer makes Convert.ToInt32 throw FormatException, and one outside the Int32 range
            // throws OverflowException.
            get { return ListenerPortsString.Split(new[] { ":,:" }, StringSplitOptions.RemoveEmptyEntries).Select<string, Int32>(n => Convert.ToInt32(n, CultureInfo.InvariantCulture)).ToArray(); }
            // Writes back through ListenerPortsString, so the Immutable check applies to the array
            // form as well. {4747, 4748} is stored as "4747:,:4748", and an empty array is stored
            // as an empty string.
            set { ListenerPortsString = String.Join(":,:", value); }
        }

        public virtual Boolean OverlayDocuments
        {
            get { return _overlayDocuments; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "overlayDocuments");
                _overlayDocuments = value;
            }
        }

        /// <summary>
        /// AutosaveInterval, DocumentTimeout and GenericUndoBufferMaxSize accept any Int32,
        /// including zero and negative values; the constructor starts them at 30, 28800 and 100.
        /// </summary>
        public virtual Int32 AutosaveInterval
        {
            get { return _autosaveInterval; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "autosaveInterval");
                _autosaveInterval = value;
            }
        }

        public virtual Int32 DocumentTimeout
        {
            get { return _documentTimeout; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "documentTimeout");
                _documentTimeout = value;
            }
        }

        public virtual String TableFilesDirectory
        {
            get { return _tableFilesDirectory; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "tableFilesDirectory");
                _tableFilesDirectory = value;
            }
        }

        public virtual String DocumentDirectory
        {
            get { return _documentDirectory; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "documentDirectory");
                _documentDirectory = value;
            }
        }

        public virtual Int32 GenericUndoBufferMaxSize
        {
            get { return _genericUndoBufferMaxSize; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "genericUndoBufferMaxSize");
                _genericUndoBufferMaxSize = value;
            }
        }

        public virtual Boolean QvLogEnabled
        {
            get { return _qvLogEnabled; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "qvLogEnabled");
                _qvLogEnabled = value;
            }
        }

        public virtual Int32 GlobalLogMinuteInterval
        {
            get { return _globalLogMinuteInterval; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "globalLogMinuteInterval");
                _globalLogMinuteInterval = value;
            }
        }

        public virtual AuditActivityLogVerbosityEnum AuditActivityLogVerbosity
        {
            get { return _auditActivityLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "auditActivityLogVerbosity");
                _auditActivityLogVerbosity = value;
            }
        }

        public virtual AuditActivityLogVerbosityEnum AuditSecurityLogVerbosity
        {
            get { return _auditSecurityLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "auditSecurityLogVerbosity");
                _auditSecurityLogVerbosity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum ServiceLogVerbosity
        {
            get { return _serviceLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "serviceLogVerbosity");
                _serviceLogVerbosity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum SystemLogVerbosity
        {
            get { return _systemLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "systemLogVerbosity");
                _systemLogVerbosity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum PerformanceLogVerbosity
        {
            get { return _performanceLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "performanceLogVerbosity");
                _performanceLogVerbosity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum HttpTrafficLogVerbosity
        {
            get { return _httpTrafficLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "httpTrafficLogVerbosity");
                _httpTrafficLogVerbosity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum ExternalServicesLogVerbosity
        {
            get { return _externalServicesLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "externalServicesLogVerbosity");
                _externalServicesLogVerbosity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum QixPerformanceLogVerbosity
        {
            get { return _qixPerformanceLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "qixPerformanceLogVerbosity");
                _qixPerformanceLogVerbosity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum AuditLogVerbosity
        {
            get { return _auditLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "auditLogVerbosity");
                _auditLogVerbosity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum SessionLogVerbosity
        {
            get { return _sessionLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "sessionLogVerbosity");
                _sessionLogVerbosity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum TrafficLogVerbosity
        {
            get { return _trafficLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "trafficLogVerbosity");
                _trafficLogVerbosity = value;
            }
        }

        public virtual ServiceLogVerbosityEnum SseLogVerbosity
        {
            get { return _sseLogVerbosity; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "sseLogVerbosity");
                _sseLogVerbosity = value;
            }
        }

        public virtual Boolean AllowDataLineage
        {
            get { return _allowDataLineage; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "allowDataLineage");
                _allowDataLineage = value;
            }
        }

        /// <summary>
        /// The Lo and Hi percentage setters accept any Int32, with no comparison between the two;
        /// the constructor starts them at 70 and 90, with WorkingSetSizeMode at 2.
        /// </summary>
        public virtual Int32 WorkingSetSizeLoPct
        {
            get { return _workingSetSizeLoPct; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "workingSetSizeLoPct");
                _workingSetSizeLoPct = value;
            }
        }

        public virtual Int32 WorkingSetSizeHiPct
        {
            get { return _workingSetSizeHiPct; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "workingSetSizeHiPct");
                _workingSetSizeHiPct = value;
            }
        }

        public virtual Int32 WorkingSetSizeMode
        {
            get { return _workingSetSizeMode; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "workingSetSizeMode");
                _workingSetSizeMode = value;
            }
        }

        /// <summary>
        /// The only Double setting; it starts at 0 and is stored exactly as assigned.
        /// </summary>
        public virtual Double CpuThrottlePercentage
        {
            get { return _cpuThrottlePercentage; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "cpuThrottlePercentage");
                _cpuThrottlePercentage = value;
            }
        }

        public virtual Boolean StandardReload
        {
            get { return _standardReload; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "standardReload");
                _standardReload = value;
            }
        }

        public virtual Int32 MaxCoreMaskPersisted
        {
            get { return _maxCoreMaskPersisted; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "maxCoreMaskPersisted");
                _maxCoreMaskPersisted = value;
            }
        }

        /// <summary>
        /// Unlike MaxCoreMaskPersisted, this setter has no Immutable check, so the value can be
        /// changed on a frozen instance and the change persists in the field.
        /// </summary>
        public virtual Int32 MaxCoreMask
        {
            get { return _maxCoreMask; }
            set { _maxCoreMask = value; }
        }

        public virtual Int32 MaxCoreMaskHiPersisted
        {
            get { return _maxCoreMaskHiPersisted; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "maxCoreMaskHiPersisted");
                _maxCoreMaskHiPersisted = value;
            }
        }

        public virtual Int32 MaxCoreMaskHi
        {
            get { return _maxCoreMaskHi; }
            set { _maxCoreMaskHi = value; }
        }

        public virtual Int32 MaxCoreMaskGrp1Persisted
        {
            get { return _maxCoreMaskGrp1Persisted; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "maxCoreMaskGrp1Persisted");
                _maxCoreMaskGrp1Persisted = value;
            }
        }

        /// <summary>
        /// Group 1, 2 and 3 masks repeat the same pattern as the ungrouped pair: the Persisted and
        /// HiPersisted setters are guarded, while the plain and Hi setters write straight to the
        /// field.
        /// </summary>
        public virtual Int32 MaxCoreMaskGrp1
        {
            get { return _maxCoreMaskGrp1; }
            set { _maxCoreMaskGrp1 = value; }
        }

        public virtual Int32 MaxCoreMaskGrp1HiPersisted
        {
            get { return _maxCoreMaskGrp1HiPersisted; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "maxCoreMaskGrp1HiPersisted");
                _maxCoreMaskGrp1HiPersisted = value;
            }
        }

        public virtual Int32 MaxCoreMaskGrp1Hi
        {
            get { return _maxCoreMaskGrp1Hi; }
            set { _maxCoreMaskGrp1Hi = value; }
        }

        public virtual Int32 MaxCoreMaskGrp2Persisted
        {
            get { return _maxCoreMaskGrp2Persisted; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "maxCoreMaskGrp2Persisted");
                _maxCoreMaskGrp2Persisted = value;
            }
        }

        public virtual Int32 MaxCoreMaskGrp2
        {
            get { return _maxCoreMaskGrp2; }
            set { _maxCoreMaskGrp2 = value; }
        }

        public virtual Int32 MaxCoreMaskGrp2HiPersisted
        {
            get { return _maxCoreMaskGrp2HiPersisted; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "maxCoreMaskGrp2HiPersisted");
                _maxCoreMaskGrp2HiPersisted = value;
            }
        }

        public virtual Int32 MaxCoreMaskGrp2Hi
        {
            get { return _maxCoreMaskGrp2Hi; }
            set { _maxCoreMaskGrp2Hi = value; }
        }

        public virtual Int32 MaxCoreMaskGrp3Persisted
        {
            get { return _maxCoreMaskGrp3Persisted; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "maxCoreMaskGrp3Persisted");
                _maxCoreMaskGrp3Persisted = value;
            }
        }

        public virtual Int32 MaxCoreMaskGrp3
        {
            get { return _maxCoreMaskGrp3; }
            set { _maxCoreMaskGrp3 = value; }
        }

        public virtual Int32 MaxCoreMaskGrp3HiPersisted
        {
            get { return _maxCoreMaskGrp3HiPersisted; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "maxCoreMaskGrp3HiPersisted");
                _maxCoreMaskGrp3HiPersisted = value;
            }
        }

        public virtual Int32 MaxCoreMaskGrp3Hi
        {
            get { return _maxCoreMaskGrp3Hi; }
            set { _maxCoreMaskGrp3Hi = value; }
        }

        public virtual Int32 ObjectTimeLimitSec
        {
            get { return _objectTimeLimitSec; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "objectTimeLimitSec");
                _objectTimeLimitSec = value;
            }
        }

        public virtual Int32 ExportTimeLimitSec
        {
            get { return _exportTimeLimitSec; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "exportTimeLimitSec");
                _exportTimeLimitSec = value;
            }
        }

        public virtual Int32 ReloadTimeLimitSec
        {
            get { return _reloadTimeLimitSec; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "reloadTimeLimitSec");
                _reloadTimeLimitSec = value;
            }
        }

        public virtual Boolean CreateSearchIndexOnReloadEnabled
        {
            get { return _createSearchIndexOnReloadEnabled; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "createSearchIndexOnReloadEnabled");
                _createSearchIndexOnReloadEnabled = value;
            }
        }

        /// <summary>
        /// Free-form text stored without parsing or validation; the constructor starts it as an
        /// empty string.
        /// </summary>
        public virtual String CustomSettings
        {
            get { return _customSettings; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "customSettings");
                _customSettings = value;
            }
        }

        public virtual Int64 HyperCubeMemoryLimit
        {
            get { return _hyperCubeMemoryLimit; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "hyperCubeMemoryLimit");
                _hyperCubeMemoryLimit = value;
            }
        }

        public virtual Int64 ExportMemoryLimit
        {
            get { return _exportMemoryLimit; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "exportMemoryLimit");
                _exportMemoryLimit = value;
            }
        }

        public virtual Int64 ReloadMemoryLimit
        {
            get { return _reloadMemoryLimit; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "reloadMemoryLimit");
                _reloadMemoryLimit = value;
            }
        }

        /// <summary>
        /// Separate from the listener ports; it defaults to 4748, while ListenerPorts defaults to
        /// {4747}.
        /// </summary>
        public virtual Int32 QrsHttpNotificationPort
        {
            get { return _qrsHttpNotificationPort; }
            set
            {
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "qrsHttpNotificationPort");
                _qrsHttpNotificationPort = value;
            }
        }

        /// <summary>
        /// [Required] marks EngineService as mandatory for validators that read
        /// System.ComponentModel.DataAnnotations attributes; the property itself does not check for
        /// null.
        /// </summary>
        [Required]
        public virtual EngineService EngineService
        {
            // While frozen, it ignores _EngineService and asks _cache for the EngineService stored
            // under EngineServiceId, so a frozen object shows whatever the cache holds for that id
            // at the time of the read. While mutable, it returns the field that the setter wrote.
            get { return Immutable ? _cache.Get<EngineService>(EngineServiceId) : _EngineService; }
            set
            {
                // The guard throws only on a frozen instance; otherwise the object is stored as
                // given, including null, and EngineServiceId is not derived from it.
                if (Immutable) throw InMemorySetException("EngineServiceSettings", "EngineService");
                _EngineService = value;
            }
        }

        /// <summary>
        /// Assigns EngineServiceId only when the given id differs, so passing the current id leaves
        /// the field untouched. Unlike the property setters it does not consult Immutable, so on a
        /// frozen instance it changes which cache entry the EngineService getter resolves.
        /// </summary>
        public void EngineServiceIdSetId(Guid id)
        {
            if (EngineServiceId != id)
                EngineServiceId = id;
        }

        /// <summary>
        /// Sets every setting to its default, so a new instance is complete before any property is
        /// assigned. ToMutable relies on this, because its object initializer runs after this body
        /// and overwrites the defaults with copied values. Immutable, _cache, _EngineService and
        /// EngineServiceId are not set here and keep their language defaults.
        /// </summary>
        public InnerEngineServiceSettings()
        {
            _id = default(Guid);
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            // String.Join receives a single value here, so no separator is written and the stored
            // text is "4747"; ListenerPorts then reads it back as {4747}.
            _listenerPorts = String.Join(":,:", 4747);
            _overlayDocuments = true;
            _autosaveInterval = 30;
            _documentTimeout = 28800;
            _tableFilesDirectory = "";
            // The default document directory is a fixed absolute Windows path, written as a
            // verbatim string and ending with a backslash.
            _documentDirectory = @"C:\ProgramData\Garvovex\Sense\Apps\";
            _genericUndoBufferMaxSize = 100;
            _qvLogEnabled = true;
            _globalLogMinuteInterval = 5;
            _auditActivityLogVerbosity = AuditActivityLogVerbosityEnum.Basic;
            _auditSecurityLogVerbosity = AuditActivityLogVerbosityEnum.Basic;
            _serviceLogVerbosity = ServiceLogVerbosityEnum.Info;
            _systemLogVerbosity = ServiceLogVerbosityEnum.Info;
            _performanceLogVerbosity = ServiceLogVerbosityEnum.Info;
            _httpTrafficLogVerbosity = ServiceLogVerbosityEnum.Off;
            _externalServicesLogVerbosity = ServiceLogVerbosityEnum.Off;
            _qixPerformanceLogVerbosity = ServiceLogVerbosityEnum.Off;
            _auditLogVerbosity = ServiceLogVerbosityEnum.Off;
            _sessionLogVerbosity = ServiceLogVerbosityEnum.Info;
            _trafficLogVerbosity = ServiceLogVerbosityEnum.Off;
            _sseLogVerbosity = ServiceLogVerbosityEnum.Info;
            _allowDataLineage = true;
            _workingSetSizeLoPct = 70;
            _workingSetSizeHiPct = 90;
            _workingSetSizeMode = 2;
            _cpuThrottlePercentage = 0;
            _standardReload = true;
            // Every core mask, the export and reload time limits, and the export and reload memory
            // limits start at -1, while HyperCubeMemoryLimit and CpuThrottlePercentage start at 0.
            _maxCoreMaskPersisted = -1;
            _maxCoreMask = -1;
            _maxCoreMaskHiPersisted = -1;
            _maxCoreMaskHi = -1;
            _maxCoreMaskGrp1Persisted = -1;
            _maxCoreMaskGrp1 = -1;
            _maxCoreMaskGrp1HiPersisted = -1;
            _maxCoreMaskGrp1Hi = -1;
            _maxCoreMaskGrp2Persisted = -1;
            _maxCoreMaskGrp2 = -1;
            _maxCoreMaskGrp2HiPersisted = -1;
            _maxCoreMaskGrp2Hi = -1;
            _maxCoreMaskGrp3Persisted = -1;
            _maxCoreMaskGrp3 = -1;
            _maxCoreMaskGrp3HiPersisted = -1;
            _maxCoreMaskGrp3Hi = -1;
            _objectTimeLimitSec = 60;
            _exportTimeLimitSec = -1;
            _reloadTimeLimitSec = -1;
            _createSearchIndexOnReloadEnabled = true;
            _customSettings = "";
            _hyperCubeMemoryLimit = 0;
            _exportMemoryLimit = -1;
            _reloadMemoryLimit = -1;
            _qrsHttpNotificationPort = 4748;
        }

        /// <summary>
        /// Returns the same instance, not a copy, when it is already mutable, so edits to the
        /// result change the original in that case. For a frozen instance it builds a new object
        /// whose setters run while the new object's own Immutable is still false, reading each
        /// value through this object's getters.
        /// </summary>
        public InnerEngineServiceSettings ToMutable()
        {
            if (!Immutable) return this;
            // ListenerPorts is copied by parsing and joining again, so the copy's text is
            // normalised: "4747:,::,:4748" becomes "4747:,:4748", and a stored piece that does not
            // parse makes ToMutable throw. EngineService is read through the frozen getter, so the
            // copy holds the cached entity in its field. EngineServiceId is not in the initializer
            // and stays Guid.Empty on the copy. The trailing Immutable = false repeats the value
            // the new object already has.
            return new InnerEngineServiceSettings
            {
                _cache = _cache,
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                ListenerPorts = ListenerPorts,
                OverlayDocuments = OverlayDocuments,
                AutosaveInterval = AutosaveInterval,
                DocumentTimeout = DocumentTimeout,
                TableFilesDirectory = TableFilesDirectory,
                DocumentDirectory = DocumentDirectory,
                GenericUndoBufferMaxSize = GenericUndoBufferMaxSize,
                QvLogEnabled = QvLogEnabled,
                GlobalLogMinuteInterval = GlobalLogMinuteInterval,
                AuditActivityLogVerbosity = AuditActivityLogVerbosity,
                AuditSecurityLogVerbosity = AuditSecurityLogVerbosity,
                ServiceLogVerbosity = ServiceLogVerbosity,
                SystemLogVerbosity = SystemLogVerbosity,
                PerformanceLogVerbosity = PerformanceLogVerbosity,
                HttpTrafficLogVerbosity = HttpTrafficLogVerbosity,
                ExternalServicesLogVerbosity = ExternalServicesLogVerbosity,
                QixPerformanceLogVerbosity = QixPerformanceLogVerbosity,
                AuditLogVerbosity = AuditLogVerbosity,
                SessionLogVerbosity = SessionLogVerbosity,
                TrafficLogVerbosity = TrafficLogVerbosity,
                SseLogVerbosity = SseLogVerbosity,
                AllowDataLineage = AllowDataLineage,
                WorkingSetSizeLoPct = WorkingSetSizeLoPct,
                WorkingSetSizeHiPct = WorkingSetSizeHiPct,
                WorkingSetSizeMode = WorkingSetSizeMode,
                CpuThrottlePercentage = CpuThrottlePercentage,
                StandardReload = StandardReload,
                MaxCoreMaskPersisted = MaxCoreMaskPersisted,
                MaxCoreMask = MaxCoreMask,
                MaxCoreMaskHiPersisted = MaxCoreMaskHiPersisted,
                MaxCoreMaskHi = MaxCoreMaskHi,
                MaxCoreMaskGrp1Persisted = MaxCoreMaskGrp1Persisted,
                MaxCoreMaskGrp1 = MaxCoreMaskGrp1,
                MaxCoreMaskGrp1HiPersisted = MaxCoreMaskGrp1HiPersisted,
                MaxCoreMaskGrp1Hi = MaxCoreMaskGrp1Hi,
                MaxCoreMaskGrp2Persisted = MaxCoreMaskGrp2Persisted,
                MaxCoreMaskGrp2 = MaxCoreMaskGrp2,
                MaxCoreMaskGrp2HiPersisted = MaxCoreMaskGrp2HiPersisted,
                MaxCoreMaskGrp2Hi = MaxCoreMaskGrp2Hi,
                MaxCoreMaskGrp3Persisted = MaxCoreMaskGrp3Persisted,
                MaxCoreMaskGrp3 = MaxCoreMaskGrp3,
                MaxCoreMaskGrp3HiPersisted = MaxCoreMaskGrp3HiPersisted,
                MaxCoreMaskGrp3Hi = MaxCoreMaskGrp3Hi,
                ObjectTimeLimitSec = ObjectTimeLimitSec,
                ExportTimeLimitSec = ExportTimeLimitSec,
                ReloadTimeLimitSec = ReloadTimeLimitSec,
                CreateSearchIndexOnReloadEnabled = CreateSearchIndexOnReloadEnabled,
                CustomSettings = CustomSettings,
                HyperCubeMemoryLimit = HyperCubeMemoryLimit,
                ExportMemoryLimit = ExportMemoryLimit,
                ReloadMemoryLimit = ReloadMemoryLimit,
                QrsHttpNotificationPort = QrsHttpNotificationPort,
                EngineService = EngineService,
                Immutable = false
            };
        }

        /// <summary>
        /// Returns Guid.Empty for every property name, including EngineService, so no related id is
        /// resolved through this method.
        /// </summary>
        public override Guid GetRelatedObjectID(String propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Builds a new empty list on each call, so callers get no related entities and can modify
        /// the result without affecting later calls.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
