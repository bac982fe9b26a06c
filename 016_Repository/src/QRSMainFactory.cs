/*
 * Creates QRSMain instances by holding every dependency it needs and handing them over on request.
 * The constructor only stores the injected services; CreateMain passes them unchanged, in a fixed
 * positional order, to the QRSMain constructor. Each CreateMain call builds a new QRSMain, but
 * every instance made by the same factory shares the same dependency objects, including the
 * mutable service state.
 */
using Autofac;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.InfoCollection;
using Garvovex.Sense.Common.Security.Privileges;
using Garvovex.Sense.Common.Timers;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Logging;
using Repository.Core;
using Repository.Core.Bootstrap;
using Repository.Core.Certificates;
using Repository.Core.Database;
using Repository.Core.Migrations.Support;
using Repository.Core.Settings;
using Repository.Domain.Util;
using System;

using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Security.Logging;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Common.Logging;

namespace Repository
{
    internal class QRSMainFactory : IQRSMainFactory
    {
        private readonly IQSLogManager _logManager;
        /// <summary>
        /// Kept as a factory delegate rather than an instance, so no security-algorithm setup
        /// object is obtained here; QRSMain decides when to invoke it.
        /// </summary>
        private readonly Func<ISetupLogFileSecurityAlgorithms> _setupLogFileSecurityAlgorithms;
        private readonly ILogVerbositySettingConverter _logVerbositySettingConverter;
        /// <summary>
        /// Wrapped in Lazy so the settings provider is not created until its Value is first read,
        /// which this factory never does.
        /// </summary>
        private readonly Lazy<ISettingsProvider> _settingsProvider;
        private readonly IWorkScope _workScope;
        private readonly IEncryptionHelper _encryptionHelper;
        /// <summary>
        /// The only dependency whose interface marks it as mutable; the same object goes to every
        /// QRSMain this factory creates, so state changed by one is seen by the others.
        /// </summary>
        private readonly IMutableCoreServiceState _serviceState;
        private readonly ICertSetup _certSetup;
        private readonly ISecuritySetup _securitySetup;
        private readonly Repository.Core.Migrations.IConfigurationCache _configurationCache;
        private readonly INodeStaticInfo _nodeInfo;
        private readonly IInfoCollectorManager _infoCollectorManager;
        private readonly ILogMaster _logMaster;
        private readonly IDiskCertificateStore _diskCertificateStore;
        private readonly IBootstrapHandler _bootstrapHandler;
        private readonly ISystemPrivileges _systemPrivileges;
        /// <summary>
        /// A delegate rather than a single timer, so QRSMain can ask for a fresh one-shot timer
        /// each time it needs one.
        /// </summary>
        private readonly Func<IOneShotTimer> _oneShotTimerProvider;
        private readonly IDatabaseInitializer _databaseInitializer;
        private readonly IStartupLock _startupLock;
        private readonly IDeletedEntityLog _deletedEntityLog;

        /// <summary>
        /// Performs no validation or work beyond assignment, so a null argument is stored as is and
        /// only surfaces once QRSMain uses it.
        /// </summary>
        public QRSMainFactory(
            IQSLogManager logManager,
            Func<ISetupLogFileSecurityAlgorithms> setupLogFileSecurityAlgorithms,
            ILogVerbositySettingConverter logVerbositySettingConverter,
            Lazy<ISettingsProvider> settingsProvider,
            IWorkScope workScope,
            IEncryptionHelper encryptionHelper,
            IMutableCoreServiceState mutableCoreServiceState,
            ICertSetup certSetup,
            ISecuritySetup securitySetup,
            Repository.Core.Migrations.IConfigurationCache configurationCache,
            INodeStaticInfo nodeInfo,
            IInfoCollectorManager infoCollectorManager,
            ILogMaster logMaster,
            IDiskCertificateStore diskCertificateStore,
            IBootstrapHandler bootstrapHandler,
            ISystemPrivileges systemPrivileges,
            Func<IOneShotTimer> oneShotTimerProvider,

            IDatabaseInitializer databaseInitializer,
            IStartupLock startupLock,
            IDeletedEntityLog deletedEntityLog)
        {
            _logManager = logManager;
            _setupLogFileSecurityAlgorithms = setupLogFileSecurityAlgorithms;
            _logVerbositySettingConverter = logVerbositySettingConverter;
            _settingsProvider = settingsProvider;
            _workScope = workScope;
            _encryptionHelper = encryptionHelper;
            _serviceState = mutableCoreServiceState;
            _certSetup = certSetup;
            _securitySetup = securitySetup;
            _configurationCache = configurationCache;
            _nodeInfo = nodeInfo;
            _infoCollectorManager = infoCollectorManager;
            _logMaster = logMaster;
            _diskCertificateStore = diskCertificateStore;
            _bootstrapHandler = bootstrapHandler;
            _systemPrivileges = systemPrivileges;
            _oneShotTimerProvider = oneShotTimerProvider;

            _databaseInitializer = databaseInitializer;
            _startupLock = startupLock;
            _deletedEntityLog = deletedEntityLog;
        }

        /// <summary>
        /// Returns a new object on every call; the caller owns the result and must call Run or Stop
        /// on it itself.
        /// </summary>
        public IQRSMain CreateMain()
        {
            // Arguments are positional and several share related types, so this order must stay in
            // step with the QRSMain constructor's parameter list whenever either changes.
            return new QRSMain(
                _logManager,
                _setupLogFileSecurityAlgorithms,
                _logVerbositySettingConverter,
                _settingsProvider,
                _workScope,
                _encryptionHelper, _serviceState, _certSetup, _securitySetup,
 _configurationCache, _nodeInfo, _infoCollectorManager, _logMaster,

 _diskCertificateStore,

                _bootstrapHandler,
                _systemPrivileges,
                _oneShotTimerProvider,
 _databaseInitializer, _startupLock, _deletedEntityLog);
        }
    }
}
