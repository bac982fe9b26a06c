/*
 * Runs app exports and lets a caller abort one. The private generic Export first loads the app,
 * refuses it if it is not enabled, and records audit details on the user context. It then checks
 * the Export permission and gathers the IDs of the app's objects, data segments and internal
 * items. The two public export methods differ only in the delegate they pass in, which picks the
 * exporter overload and so the return type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using Repository.Core.Exceptions;

namespace Repository.Core.Resource
{
    internal class AppExportResource : IAppExportResource
    {
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IAppExporter _appExporter;
        private readonly IUserContext _userContext;
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly ISystemInformation _systemInformation;

        public AppExportResource(
            IRepositoryFactoryFacade repositoryFactory,
            IAppExporter appExporter,
            IUserContext userContext,
            ISecurityRuleEngine securityRuleEngine,
            ISystemInformation systemInformation)
        {
            _repositoryFactory = repositoryFactory;
            _appExporter = appExporter;
            _userContext = userContext;
            _securityRuleEngine = securityRuleEngine;
            _systemInformation = systemInformation;
        }

        /// <summary>
        /// Abort goes straight to the exporter with the id, the token and the user context; no app
        /// lookup or access check happens here.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, Service = Garvovex.Sense.Common.Logging.GarvovexService.Repository, UseCase = Garvovex.Sense.Common.Logging.UseCase.ExportApp)]
        public AppExportResponse Abort(Guid id, Guid token)
        {
            return _appExporter.Abort(id, token, _userContext);
        }

        /// <summary>
        /// The caller supplies the step that does the exporting. This method receives the app name
        /// and the three ID sets and returns whatever that step returns, so one chain of checks
        /// serves both the Guid result and the AppExportResponse result.
        /// </summary>
        private T Export<T>(Guid id, Func<string, IEnumerable<Guid>, IEnumerable<Guid>, IEnumerable<Guid>, T> export)
        {
            var app = _repositoryFactory.GetModelRepository<App>().Get(id, false);

            // This runs before any audit data is written or access is checked, so an app that is
            // not enabled is rejected even for users who may export it.
            if (!AppStateResource.AppIsEnabled(app, _systemInformation))
            {
                throw new PersistenceFailedException(() => QRS.repository_core_resource_support_app_version_mismatch);
            }

            // Audit details are written only when the context carries an AdditionalInfo
            // dictionary. They are set before the access check, so a request that is then denied
            // still carries the app's name and id.
            if (_userContext.AdditionalInfo != null)
            {
                _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = app.Name;
                _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = app.ID.ToString();
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture,
                    "App with id '{0}' and name '{1}' was exported by user '{2}'", app.ID, app.Name,
                    _userContext.CurrentRealUser().UserName());
            }

            if (!_securityRuleEngine.EvaluateAccess(
                _userContext.CurrentUser(),
                _userContext.Environment(),
                app,
                SecurityActions.Export,
                false))
            {
                throw new Garvovex.Sense.Common.Exceptions.SecurityException(QRS.repository_core_repository_common_modelrepository_forbidden);
            }

            IEnumerable<Guid> objIDs;
            // For an app on a stream, only objects that are both published and approved are
            // exported, plus every object of type "variable" in any state. ToList loads all of the
            // app's objects first, so this filter runs in memory.
            if (app.Stream != null)
            {
                objIDs = _repositoryFactory.GetModelRepository<AppObject>()
                    .GetAll(x => x.App != null && x.App.ID == id)
                    .ToList()
                    .Where(x => (x.Published && x.Approved) || x.ObjectType == "variable")
                    .Select(x => x.ID);
            }
            else
            {
                objIDs = _repositoryFactory.GetModelRepository<AppObject>()
                    .GetAll(x => x.App != null && x.App.ID == id).Select(x => x.ID);
            }

            // Data segments and internal items are exported without any filter, whether or not the
            // app is on a stream.
            IEnumerable<Guid> segmentIds = _repositoryFactory.GetModelRepository<AppDataSegment>().GetAll(x => x.App != null && x.App.ID == id).Select(x => x.ID);
            IEnumerable<Guid> internalIds = _repositoryFactory.GetModelRepository<AppInternal>().GetAll(x => x.App != null && x.App.ID == id).Select(x => x.ID);
            return export(app.Name, objIDs, segmentIds, internalIds);
        }

        /// <summary>
        /// This path calls the exporter overload that takes no token and returns a Guid.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, Service = Garvovex.Sense.Common.Logging.GarvovexService.Repository, UseCase = Garvovex.Sense.Common.Logging.UseCase.ExportApp)]
        public Guid DeprecatedExport(Guid id)
        {
            return Export(id, (appName, srcObjIDs, segmentIds, internalIds) =>
            {
                return _appExporter.ExportApp(id, appName, srcObjIDs, segmentIds, internalIds, _userContext);
            });
        }

        /// <summary>
        /// The caller's token is passed on to the exporter, and Abort takes that same token.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, Service = Garvovex.Sense.Common.Logging.GarvovexService.Repository, UseCase = Garvovex.Sense.Common.Logging.UseCase.ExportApp)]
        public AppExportResponse Export(Guid id, Guid token)
        {
            return Export(id, (appName, srcObjIDs, segmentIds, internalIds) =>
            {
                return _appExporter.ExportApp(id, token, appName, srcObjIDs, segmentIds, internalIds, _userContext);
            });
        }
    }
}
