/*
 * Lets the engine copy content from one app into another. Copy requires engine API access, checks
 * the duplicate permission on the source app and the update permission on the target app as the
 * caller, then hands the bulk copy to IEngineAppBulkHelper with security disabled.
 */
using System;
using System.Linq.Expressions;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Resource
{
    internal class EngineAppResource : IEngineAppResource
    {
        private readonly IModelRepository<App> _appRepository;
        private readonly IUserContext _userContext;
        private readonly IPrivileges _privileges;
        private readonly IEngineAppBulkHelper _engineAppBulkHelper;
        private readonly ISecurityAllowance _securityAllowance;
        private readonly ISecurityFilter _securityFilter;

        public EngineAppResource(IModelRepository<App> appRepository,
            IUserContext userContext,
            IPrivileges privileges,
            IEngineAppBulkHelper engineAppBulkHelper,
            ISecurityAllowance securityAllowance,
            ISecurityFilter securityFilter)
        {
            _appRepository = appRepository;
            _userContext = userContext;
            _privileges = privileges;
            _engineAppBulkHelper = engineAppBulkHelper;
            _securityAllowance = securityAllowance;
            _securityFilter = securityFilter;
        }

        [RESTMethodLogging(Service = GarvovexService.Engine, ManualLogging = true)]
        public EngineAppBundle Copy(EngineAppBundleChange appChanges, Guid id, Guid sourceId)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            // The duplicate permission is checked against the source app, and the update permission
            // against the target app, as the caller before security is switched off for the copy.
            App sourceApp = _appRepository.Get(sourceId);
            _securityAllowance.DuplicateApp(sourceApp);
            App targetApp = _appRepository.Get(id);
            // The target app is passed as both arguments of the update check. A false result is
            // turned into the generic forbidden error.
            if (!_securityFilter.AllowUpdate(targetApp, targetApp))
            {
                throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
            }

            // The bulk copy runs with security disabled, so the checks above are the only access
            // gate on this path.
            using (_privileges.DisableSecurity())
            {
                // Only appChanges and the target id reach the helper. In this method, sourceId
                // serves only to load the app for the duplicate check.
                return _engineAppBulkHelper.Copy(appChanges, id);
            }
        }
    }
}
