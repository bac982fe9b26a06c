/*
 * Holds one node's startup and runtime settings in an object that becomes read-only once Lock is
 * called. The constructor fills every setting with its default through the public setters. Callers
 * then override what they need, and Lock freezes the object so the setters throw
 * InvalidOperationException from then on. DatabaseMigrated is the exception: after locking it may
 * still be assigned exactly once. IsCentral is computed from the stored flag, Bootstrap and
 * Capabilities, and ValidateSingleNodeOnly checks that computed value against SingleNodeOnly.
 */
using System;
using System.Runtime.Serialization;
using Repository.Core.Exceptions;
using Repository.Domain.Model;
using Repository.Domain.Repository;

namespace Repository.Core
{
    [DataContract]
    public class NodeStaticInfo : INodeStaticInfo
    {
        /// <summary>
        /// Set only by Lock and never cleared; every setter checks it before writing.
        /// </summary>
        private bool _locked;
        /// <summary>
        /// Records that DatabaseMigrated was assigned after locking, so a second assignment after
        /// Lock throws. Assignments made before Lock never set it.
        /// </summary>
        private bool _databaseMigratedValueChanged;

        private bool _isCentral;
        private bool _isFirstStartup;
        private bool _abnormalShutdownIdentified;
        private bool _databaseMigrated;

        private bool _inTestMode;

        private bool _recordRESTRequests;

        private bool _startupIsStandaloneExe;
        private bool _startupCreateDatabase;
        private bool _startupCurrentUserAsRootAdmin;
        private bool _startupAllowCreateHostFile;
        /// <summary>
        /// Backs Startup_RuleEngineCacheLastRule; the field and property names differ.
        /// </summary>
        private Guid _lastRuleInRuleCache;

        private bool _startupCacheEnabled;
        private bool _useTestQvfPipe;
        private bool _dualMode;
        private string _collectInfoUrl;
        private bool _startupRuleEngineNoAccessControl;
        private bool _startupRuleEngineAllowUpdateReadOnlyRule;
        private int _databaseTimeOut;
        private TimeSpan _waitForDatabase;

        private int _executionResultsAmountKept;
        private int _executionResultsDatabaseCleaningThresholdInDays;
        private int _executionResultsCleaningAgentIntervalInMinutes;
        
        private string _startupWebRootPath;
        private BootstrapMode _bootstrap;

        private bool _enableRestoreHostname;
        private bool _license30;

        private ReadAccessControlMode _readAccessControlOperationMode;

        private bool _publishFromHubEnabled;
        private bool _runExeResultsTriggeredCleaningAgent;
        private bool _singleNodeOnly;

        private bool _inMemTestMode;

        /// <summary>
        /// The lock does not cover this object. IsCentral reads FloatingCentral from it on every
        /// get, so IsCentral reflects whatever that reports at the time of the call.
        /// </summary>
        public RepositoryCapabilities Capabilities { get; } = new RepositoryCapabilities();

        /// <summary>
        /// Every assignment here goes through the public setter, and none throws because the object
        /// is still unlocked. SingleNodeOnly and InMemTestMode are not assigned and keep the field
        /// default false. Startup_CacheEnabled and DualMode are the only flags that default to
        /// true.
        /// </summary>
        public NodeStaticInfo()
        {
            // Comes first so the setter calls below see an unlocked object.
            _locked = false;
            _databaseMigratedValueChanged = false;
            IsCentral = false;
            IsFirstStartup = false;
            AbnormalShutdownIdentified = false;
            // Assigned while unlocked, so it does not use up the single assignment allowed after
            // Lock.
            DatabaseMigrated = false;
            InTestMode = false;
            RecordRESTRequests = false;
            Startup_IsStandaloneExe = false;
            EnableRestoreHostname = false;
            Startup_CreateDatabase = false;
            Startup_CurrentUserAsRootAdmin = false;
            Startup_AllowCreateHostFile = false;
            Startup_CacheEnabled = true;
            UseTestQvfPipe = false;
            // CollectInfoUrl starts as null, while Startup_WebRootPath below starts as an empty
            // string.
            CollectInfoUrl = null;
            Startup_RuleEngineNoAccessControl = false;
            Startup_RuleEngineCacheLastRule = Guid.Empty;
            Startup_RuleEngineAllowUpdateReadOnlyRule = false;
            Startup_WebRootPath = string.Empty;
            Bootstrap = BootstrapMode.None;
            DualMode = true;
            License30 = false;
            // No unit is stated for DatabaseTimeout in this class; WaitForDatabase below is 300
            // seconds, that is five minutes.
            DatabaseTimeout = 90;
            WaitForDatabase = System.TimeSpan.FromSeconds(300);
            ExecutionResultsAmountKept = 3;
            RunExecutionResultsTriggeredCleaningAgent = false;
            // 720 minutes is 12 hours.
            ExecutionResultsCleaningAgentIntervalInMinutes = 720;
            ExecutionResultsDatabaseCleaningThresholdInDays = 7;
            // default(ReadAccessControlMode) is the enum's zero value.
            ReadAccessControlOperationMode = default(ReadAccessControlMode);
            PublishFromHubEnabled = false;
        }

        /// <summary>
        /// There is no unlock, so all configuration must happen before this call; afterwards only
        /// DatabaseMigrated accepts one more assignment.
        /// </summary>
        public void Lock()
        {
            _locked = true;
        }

        public bool IsCentral
        {
            // With Bootstrap None, the stored flag is overridden when Capabilities.FloatingCentral
            // is true. For example, _isCentral true with FloatingCentral true gives false, and
            // with FloatingCentral false gives true. Any other Bootstrap mode returns the stored
            // flag unchanged.
            get { return Bootstrap == BootstrapMode.None ? !Capabilities.FloatingCentral && _isCentral : _isCentral; }
            set
            {
                // Same guard as every other setter except DatabaseMigrated: any write after Lock
                // throws, even one that sets the value it already has.
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _isCentral = value;
            }
        }

        public bool IsFirstStartup
        {
            get { return _isFirstStartup; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _isFirstStartup = value;
            }
        }

        public bool AbnormalShutdownIdentified
        {
            get { return _abnormalShutdownIdentified; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _abnormalShutdownIdentified = value;
            }
        }

        public bool DatabaseMigrated
        {
            get { return _databaseMigrated; }
            set
            {
                // Before Lock any number of writes succeed. After Lock the first write passes,
                // because the flag is still false, and sets the flag; the next write throws. For
                // example, Lock(); DatabaseMigrated = true succeeds; DatabaseMigrated = false then
                // throws. Writing the current value again also counts as the one change.
                if (_locked && _databaseMigratedValueChanged) throw new InvalidOperationException("Info is locked; not available for changes more than once");
                _databaseMigrated = value;
                // Only set while locked, so writes made before Lock leave the post-lock allowance
                // intact.
                if (_locked) _databaseMigratedValueChanged = true;
            }
        }

        public bool InTestMode
        {
            get { return _inTestMode; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _inTestMode = value;
            }
        }

        public bool RecordRESTRequests
        {
            get { return _recordRESTRequests; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _recordRESTRequests = value;
            }
        }

        public bool Startup_IsStandaloneExe
        {
            get { return _startupIsStandaloneExe; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _startupIsStandaloneExe = value;
            }
        }

        public bool Startup_CreateDatabase
        {
            get { return _startupCreateDatabase; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _startupCreateDatabase = value;
            }
        }

        public bool Startup_CurrentUserAsRootAdmin
        {
            get { return _startupCurrentUserAsRootAdmin; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _startupCurrentUserAsRootAdmin = value;
            }
        }

        public bool Startup_AllowCreateHostFile
        {
            get { return _startupAllowCreateHostFile; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _startupAllowCreateHostFile = value;
            }
        }

        public bool Startup_RuleEngineNoAccessControl
        {
            get { return _startupRuleEngineNoAccessControl; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _startupRuleEngineNoAccessControl = value;
            }
        }

        public Guid Startup_RuleEngineCacheLastRule
        {
            get { return _lastRuleInRuleCache; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _lastRuleInRuleCache = value;
            }
        }

        public bool Startup_RuleEngineAllowUpdateReadOnlyRule
        {
            get { return _startupRuleEngineAllowUpdateReadOnlyRule; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _startupRuleEngineAllowUpdateReadOnlyRule = value;
            }
        }

        public bool UseTestQvfPipe
        {
            get { return _useTestQvfPipe; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _useTestQvfPipe = value;
            }
        }

        public string CollectInfoUrl
        {
            get { return _collectInfoUrl; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _collectInfoUrl = value;
            }
        }

        public bool Startup_CacheEnabled
        {
            get { return _startupCacheEnabled; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _startupCacheEnabled = value;
            }
        }

        public string Startup_WebRootPath
        {
            get { return _startupWebRootPath; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _startupWebRootPath = value;
            }
        }

        /// <summary>
        /// Changing Bootstrap before Lock also changes how IsCentral is computed.
        /// </summary>
        public BootstrapMode Bootstrap
        {
            get { return _bootstrap; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _bootstrap = value;
            }
        }

        public bool DualMode
        {
            get { return _dualMode; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _dualMode = value;
            }
        }

        public bool License30
        {
            get { return _license30; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _license30 = value;
            }
        }

        public int DatabaseTimeout
        {
            get { return _databaseTimeOut; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _databaseTimeOut = value;
            }
        }

        /// <summary>
        /// A TimeSpan, unlike DatabaseTimeout, which is a plain int.
        /// </summary>
        public TimeSpan WaitForDatabase
        {
            get { return _waitForDatabase; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _waitForDatabase = value;
            }
        }

        public int ExecutionResultsAmountKept
        {
            get { return _executionResultsAmountKept; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _executionResultsAmountKept = value;
            }
        }

        public bool RunExecutionResultsTriggeredCleaningAgent
        {
            get { return _runExeResultsTriggeredCleaningAgent; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _runExeResultsTriggeredCleaningAgent = value;
            }
        }

        public bool EnableRestoreHostname
        {
            get { return _enableRestoreHostname; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _enableRestoreHostname = value;
            }
        }

        public int ExecutionResultsDatabaseCleaningThresholdInDays
        {
            get { return _executionResultsDatabaseCleaningThresholdInDays; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _executionResultsDatabaseCleaningThresholdInDays = value;
            }
        }

        public int ExecutionResultsCleaningAgentIntervalInMinutes
        {
            get { return _executionResultsCleaningAgentIntervalInMinutes; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _executionResultsCleaningAgentIntervalInMinutes = value;
            }
        }

        public ReadAccessControlMode ReadAccessControlOperationMode
        {
            get
            {
                return _readAccessControlOperationMode;
            }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _readAccessControlOperationMode = value;
            }
        }

        public bool PublishFromHubEnabled
        {
            get { return _publishFromHubEnabled; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _publishFromHubEnabled = value;
            }
        }

        /// <summary>
        /// Not assigned in the constructor; read by ValidateSingleNodeOnly.
        /// </summary>
        public bool SingleNodeOnly
        {
            get { return _singleNodeOnly; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _singleNodeOnly = value;
            }
        }

        public bool InMemTestMode
        {
            get { return _inMemTestMode; }
            set
            {
                if (_locked) throw new InvalidOperationException("Info is locked; not available for changes");
                _inMemTestMode = value;
            }
        }

        /// <summary>
        /// Throws when SingleNodeOnly is set but the node does not report itself as central, and
        /// does nothing when SingleNodeOnly is false. It uses the computed IsCentral, so with
        /// Bootstrap None a true FloatingCentral makes this throw even when the stored central flag
        /// is true.
        /// </summary>
        public void ValidateSingleNodeOnly()
        {
            if (SingleNodeOnly && !IsCentral)
            {
                throw new UnsupportedRepositoryOperationException("Cannot start a Rim node in SingleNodeOnly mode.");
            }
        }
    }
}
