/*
 * Builds LicenseMaintenance objects. The constructor stores nine shared services once, and each
 * Create call combines them with the two triggers the caller passes in. Every instance therefore
 * gets its own triggers but the same service objects as all other instances made by this factory.
 */
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.Logging;
using Garvovex.Sense.LEF;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Settings;
using System;

namespace Repository.Core.Licensing
{
    public class LicenseMaintenanceFactory : ILicenseMaintenanceFactory
    {
        private readonly IQSLogManager _logManager;
        private readonly IWorkScope _workScope;
        private readonly IQSLEFParser _qSLEFParser;
        /// <summary>
        /// Kept as a Lazy and passed on unchanged, so the config stash is not resolved here but
        /// only when the maintenance object reads its Value.
        /// </summary>
        private readonly Lazy<ILocalConfigStash> _localConfigStash;
        private readonly INodeStaticInfo _nodeStaticInfo;
        private readonly IUserContext _userContext;
        private readonly ILogMaster _logMaster;
        private readonly ISystemInformation _systemInformation;
        private readonly ISecurityWorkScope _securityWorkScope;

        public LicenseMaintenanceFactory(IQSLogManager logManager, IWorkScope workScope, IQSLEFParser qSLEFParser, Lazy<ILocalConfigStash> localConfigStash, INodeStaticInfo nodeStaticInfo, IUserContext userContext, ILogMaster logMaster, ISystemInformation systemInformation, ISecurityWorkScope securityWorkScope)
        {
            _logManager = logManager;
            _workScope = workScope;
            _qSLEFParser = qSLEFParser;
            _localConfigStash = localConfigStash;
            _nodeStaticInfo = nodeStaticInfo;
            _userContext = userContext;
            _logMaster = logMaster;
            _systemInformation = systemInformation;
            _securityWorkScope = securityWorkScope;
        }

        /// <summary>
        /// The new instance is returned, so the caller owns it and is responsible for it; that is
        /// why this code-analysis rule is suppressed.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public ILicenseMaintenance Create(ITrigger accessTypeTrigger, ITrigger lefTrigger)
        {
            // The access-type trigger comes before the LEF trigger here, matching the order of
            // Create's parameters; swapping them would give each trigger the other's role without
            // any compile error.
            return new LicenseMaintenance(_logManager, _workScope, accessTypeTrigger, lefTrigger, _qSLEFParser, _localConfigStash, _nodeStaticInfo, _userContext, _logMaster, _systemInformation, _securityWorkScope);
        }
    }
}
