/*
 * Serves the engine-facing app endpoints: opening an app as a bundle of its objects, data
 * segments, internals and data connections, creating an app from such a bundle, replacing its
 * contents, bulk changes, listing and deletion. Almost every public method first rejects callers
 * whose user context lacks engine API access; DeleteApp does not perform this check. The open and
 * export paths converge on the App overload of CreateEngineAppBundle, which enforces the license
 * and local-node checks before reading child entities. Writes in Create and Replace run inside
 * transactions from the transaction utility, so a failure rolls back the whole batch. Replace may
 * also run a second transaction that publishes newly added objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Repository.Core.Extensions;
using Repository.Core.Exceptions;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;

using Repository.Domain.Model;
using Repository.Domain.Model.Extensions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Licensing;
using Garvovex.Sense.Common.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Garvovex.Sense.Logging;
using Repository.Localization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Stateless beyond its injected services; each call reads and writes through the repositories,
    /// and the user context supplies both the caller's identity and the AdditionalInfo dictionary
    /// used for request logging.
    /// </summary>
    internal class EngineApp_LegacyResource : IEngineApp_LegacyResource
    {
        /// <summary>
        /// Passed as the third argument to every repository read on the open path. It is not used
        /// on the export or replace paths, which read the app with only the second argument set.
        /// </summary>
        private const long OPEN_APP_PRIVILEGES_FILTER = 6958L;
        private readonly IModelRepository<App> _appRepository;
        private readonly IModelRepository<AppObject> _appObjectRepository;
        private readonly IModelRepository<AppDataSegment> _appDataSegmentRepository;
        private readonly IModelRepository<AppInternal> _appInternalRepository;
        private readonly IModelRepository<DataConnection> _dataConnectionRepository;
        private readonly ILicenseVault _licenseVault;
        private readonly global::Repository.Core.Repository.Common.ITransactionUtility _transactionUtility;
        private readonly global::Repository.Core.Repository.Common.IRepositoryEntityCache _repositoryEntityCache;
        private readonly global::Repository.Core.Security.UserManagement.IUserContext _userContext;
        private readonly IPrivileges _privileges;
        private readonly ISecurityFilter _securityFilter;
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly ISecurityAllowance _securityAllowance;
        private readonly ISyncRuleEngine _syncRuleEngine;
        private readonly ISystemInformation _systemInformation;
        private readonly IAppObjectPrivilegesResourceSupport _appObjectPrivilegesResourceSupport;
        private readonly IAppResourceSupport _appResourceSupport;
        private readonly IEngineAppBulkHelper _engineAppBulkHelper;
        private readonly IAppObjectActions _appObjectActions;

        private readonly ILogMaster _logMaster;

        private readonly IQSLog _appLog;


        /// <summary>
        /// Builds a new set holding every QOperationEnum value on each access. Replace reads it
        /// four times, so each change processor gets its own set, and each permits every operation
        /// kind.
        /// </summary>
        private static HashSet<QOperationEnum> AllQOperations
        {
            get
            {
                return new HashSet<QOperationEnum>(((QOperationEnum[])Enum.GetValues(typeof(QOperationEnum))).Cast<QOperationEnum>());
            }
        }

        /// <summary>
        /// Only stores the dependencies. The logger is requested for the Core facility and the
        /// runtime type, so a subclass would log under its own type.
        /// </summary>
        public EngineApp_LegacyResource(IModelRepository<App> appRepository,
                                        IModelRepository<AppObject> appObjectRepository,
                                        IModelRepository<AppDataSegment> appDataSegmentRepository,
                                        IModelRepository<AppInternal> appInternalRepository,
                                        IModelRepository<DataConnection> dataConnectionRepository,
                                        ILicenseVault licenseVault,
                                        global::Repository.Core.Repository.Common.ITransactionUtility transactionUtility,
                                        global::Repository.Core.Repository.Common.IRepositoryEntityCache repositoryEntityCache,
                                        global::Repository.Core.Security.UserManagement.IUserContext userContext,
                                        IPrivileges privileges,
                                        ISecurityFilter securityFilter,
                                        ISecurityRuleEngine securityRuleEngine,
                                        ISecurityAllowance securityAllowance,
                                        ISyncRuleEngine syncRuleEngine,
                                        ISystemInformation systemInformation,
                                        IAppObjectPrivilegesResourceSupport appObjectPrivilegesResourceSupport,
                                        IAppResourceSupport appResourceSupport,
                                        IEngineAppBulkHelper engineAppBulkHelper,
                                        IAppObjectActions appObjectActions,
                                        IQSLogManager logManager,
                                        ILogMaster logMaster)
        {
            _appRepository = appRepository;
            _appObjectRepository = appObjectRepository;
            _appDataSegmentRepository = appDataSegmentRepository;
            _appInternalRepository = appInternalRepository;
            _dataConnectionRepository = dataConnectionRepository;
            _licenseVault = licenseVault;
            _transactionUtility = transactionUtility;
            _repositoryEntityCache = repositoryEntityCache;
            _userContext = userContext;
            _privileges = privileges;
            _securityFilter = securityFilter;
            _securityRuleEngine = securityRuleEngine;
            _securityAllowance = securityAllowance;
            _syncRuleEngine = syncRuleEngine;
            _systemInformation = systemInformation;
            _appObjectPrivilegesResourceSupport = appObjectPrivilegesResourceSupport;
            _appResourceSupport = appResourceSupport;
            _engineAppBulkHelper = engineAppBulkHelper;
            _appObjectActions = appObjectActions;
            _logMaster = logMaster;
            _appLog = logManager.GetLogger(Facility.Core, GetType());
        }
        /// <summary>
        /// Export with the full security rule check. VerifyAppExportAllowed evaluates the Export
        /// action against the current user and environment before the bundle is built.
        /// </summary>
        [RESTMethodLogging(Service = GarvovexService.RepositoryService)]
        public EngineAppBundle OpenExport(Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            return EngineAppExport(id, SecurityActions.Export);
        }

        /// <summary>
        /// Same as OpenExport, but passes false for doSecurityCheck. The action is still validated,
        /// but the rule engine is never consulted, so only the app read and the bundle-level checks
        /// apply.
        /// </summary>
        [RESTMethodLogging(Service= GarvovexService.RepositoryService)]
        public EngineAppBundle OpenExportable(Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }
            return EngineAppExport(id, SecurityActions.Export, false);
        }


        /// <summary>
        /// Uses the OfflineAccess action, so the rule engine is asked about offline access instead
        /// of export.
        /// </summary>
        [RESTMethodLogging(Service = GarvovexService.RepositoryService)]
        public EngineAppBundle OpenOfflineAccess(Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            return EngineAppExport(id, SecurityActions.OfflineAccess);
        }
        /// <summary>
        /// Full bundle with all four child collections. The app is read with the open-app privilege
        /// filter, and no rule-engine evaluation is made here.
        /// </summary>
        [RESTMethodLogging(Service = GarvovexService.RepositoryService, UseCase = UseCase.OpenApp_Name,  AuditActivityLog = true)]
        public EngineAppBundle Open(Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            return CreateEngineAppBundle(id);
        }

        /// <summary>
        /// Returns the app header and its engine privileges only; all four child lists come back
        /// empty, not null.
        /// </summary>
        [RESTMethodLogging(Service = GarvovexService.RepositoryService, UseCase = UseCase.OpenApp_Name, AuditActivityLog = true)]
        public EngineAppBundle OpenCondensed(Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            return CreateCondensedEngineAppBundle(id);
        }

        /// <summary>
        /// Creates an app and its children from an engine bundle in one transaction and returns
        /// what was added, excluding data connections.
        /// </summary>
        [RESTMethodLogging(Service = GarvovexService.RepositoryService, UseCase = UseCase.CreateApp_Name, AuditActivityLog = true)]
        public EngineAppBundleAdded Create(EngineAppBundle bundle)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            // Elevation is scoped to the node-purpose lookup only; the scheduler check happens
            // before the input is validated, so a null bundle on a scheduler node yields the
            // security error.
            using (_privileges.ElevatePrivileges())
            {
                if (_systemInformation.LocalNode.NodePurpose == NodePurposeEnum.Scheduler)
                {
                    throw new SecurityException(() => QRS.repository_core_resource_appresource_create_not_permitted);
                }
            }

            // Covers both a null bundle and a bundle without an app header; null child collections
            // are allowed and simply add nothing.
            if (bundle?.QApp == null)
            {
                throw new ValidationFailedException(() => QRS.repository_core_resource_appresource_create_invalid_input);
            }

            var returnApp = new App();
            var returnAppObjects = new List<AppObject>();
            var returnAppDataSegments = new List<AppDataSegment>();
            var returnAppInternals = new List<AppInternal>();

            _transactionUtility.RunInTransaction(() =>
            {
                Domain.Model.EngineApp.From(bundle.QApp, returnApp, _repositoryEntityCache);
                // A default DateTime such as 0001-01-01 falls below the SQL minimum, so it is
                // replaced with 1753-01-01 00:00. The value is parsed with the invariant culture,
                // then rebuilt from its ticks so its Kind is Utc rather than Unspecified.
                if (returnApp.PublishTime < DateTimeUtilities.SQLMinValue)
                {
                    returnApp.PublishTime = new DateTime(((DateTime)TypeDescriptor.GetConverter(typeof(DateTime))
                        .ConvertFromInvariantString("01/01/1753 00:00:00")).Ticks, DateTimeKind.Utc);
                }

                // Identify runs before Add, and likewise for every child below, so each entity has
                // its identity set before the repository sees it.
                returnApp.Identify();
                // The variable is reassigned to the repository's returned instance, and every
                // child created later links to this instance, not to the one built from the
                // bundle.
                returnApp = _appRepository.Add(returnApp);
                // AdditionalInfo is only present for some requests; without it the log fields are
                // not set.
                if (returnApp != null && _userContext.AdditionalInfo != null)
                {
                    _logMaster.SetAdditionalInfoFields(_userContext, returnApp.ID.ToString(), returnApp.Name, null);
                }
                var objectsToAdd = new List<AppObject>();
                bundle.QAppObjects?.ForEach(engineAppObject =>
                {
                    var appObject = new AppObject();
                    Domain.Model.EngineAppObject.From(engineAppObject, appObject, _repositoryEntityCache);
                    appObject.Identify();
                    appObject.App = returnApp;
                    objectsToAdd.Add(appObject);
                });
                // Collects the entities returned by AddMany so the response reflects what the
                // repository stored.
                returnAppObjects.AddRange(_appObjectRepository.AddMany(objectsToAdd));

                var connectionsToAdd = new List<DataConnection>();
                bundle.QDataConnections?.ForEach(engineDataConnection =>
                {
                    using (_privileges.ElevatePrivileges())
                    {
                        // The name check runs against stored connections only, not against other
                        // connections in the same bundle. A matching name skips only that
                        // connection: the return leaves this lambda call, not Create.
                        if (_dataConnectionRepository.GetAll(x => x.Name == engineDataConnection.qName, false).Any())
                        {
                            return;
                        }
                    }
                    var dataConnection = new DataConnection();
                    Domain.Model.EngineDataConnection.From(engineDataConnection, dataConnection, _repositoryEntityCache);
                    dataConnection.Identify();
                    connectionsToAdd.Add(dataConnection);
                });
                // Added connections are not collected; the response carries no data-connection
                // list.
                _dataConnectionRepository.AddMany(connectionsToAdd);

                var segmentsToAdd = new List<AppDataSegment>();
                // Data segments and internals follow the same pattern as objects: map, identify,
                // attach to the stored app, add in one batch.
                bundle.QAppDataSegments?.ForEach(engineAppDataSegment =>
                {
                    var dataSegment = new AppDataSegment();
                    Domain.Model.EngineAppDataSegment.From(engineAppDataSegment, dataSegment, _repositoryEntityCache);
                    dataSegment.Identify();
                    dataSegment.App = returnApp;
                    segmentsToAdd.Add(dataSegment);
                });
                returnAppDataSegments.AddRange(_appDataSegmentRepository.AddMany(segmentsToAdd));

                var internalsToAdd = new List<AppInternal>();
                bundle.QAppInternals?.ForEach(engineAppInternal =>
                {
                    var appInternal = new AppInternal();
                    Domain.Model.EngineAppInternal.From(engineAppInternal, appInternal, _repositoryEntityCache);
                    appInternal.Identify();
                    appInternal.App = returnApp;
                    internalsToAdd.Add(appInternal);
                });
                returnAppInternals.AddRange(_appInternalRepository.AddMany(internalsToAdd));
            });

            // Each returned list holds the engine "added" shape built from the stored entities.
            return new EngineAppBundleAdded
            {
                QApp = returnApp.AsEngineApp(),
                QAddedAppObjects = returnAppObjects.Select(EngineShadowExtensions.AsEngineAppObjectAdded).ToList(),
                QAddedAppDataSegments = returnAppDataSegments.Select(EngineShadowExtensions.AsEngineAppDataSegmentAdded).ToList(),
                QAddedAppInternals = returnAppInternals.Select(EngineShadowExtensions.AsEngineAppInternalAdded).ToList()
            };
        }

        /// <summary>
        /// Delegates filtering to the app resource support with no filter argument;
        /// appendAllPrivileges is forwarded unchanged and each app is mapped to its engine shape.
        /// </summary>
        public List<EngineApp> List(bool appendAllPrivileges = false)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            return _appResourceSupport.GetAppList(null, appendAllPrivileges).Select(app => app.AsEngineApp()).ToList();
        }

        /// <summary>
        /// Marks an app deleted if the security filter allows it. There is no engine API access
        /// check here.
        /// </summary>
        [RESTMethodLogging(Service = GarvovexService.RepositoryService, UseCase = UseCase.DeleteApp_name, AuditActivityLog = true)]
        public void DeleteApp(Guid id)
        {
            // A missing app is only logged at info level; execution continues, with "Not
            // available" as the logged name, and the following Get call decides what happens next.
            var app = _appRepository.GetOrDefault(id);
            if (app == null)
            {
                _appLog.Info(new QrsLogData(_userContext), $"App not found; id={id}");
            }
            _logMaster.SetAdditionalInfoFields(_userContext, app?.ID.ToString(), app != null ? app.Name : "Not available", null);
            // The delete is checked against the entity from Get, not the one from GetOrDefault
            // above. Deletion itself runs elevated, so it happens only after this check passes.
            if (!_securityFilter.AllowDelete(_appRepository.Get(id)))
            {
                throw new SecurityException(() => "Delete forbidden");
            }
            using ((_privileges.ElevatePrivileges()))
            {
                _appRepository.Delete(id);
                _logMaster.SetAdditionalInfoFields(_userContext, null, null, "App set to deleted in QRS Database");
            }
        }

        /// <summary>
        /// Thin guard around the bulk helper; logging is marked manual in the attribute, so the
        /// helper's path determines what is logged.
        /// </summary>
        [RESTMethodLogging(Service = GarvovexService.RepositoryService, ManualLogging = true)]
        public EngineAppBundle Bulk(EngineAppBundleChange appChanges, Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }
            return _engineAppBulkHelper.Bulk(appChanges, id);
        }

        /// <summary>
        /// Reads the app with a plain predicate, throws when it is missing, and builds a bundle
        /// with only data segments. The license and local-node checks in CreateEngineAppBundle
        /// still apply.
        /// </summary>
        public EngineAppBundle OpenWithOnlyAppDataSegment(Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            App app = _appRepository.GetOrDefault(x => x.ID == id);
            if (app == null)
            {
                throw new EntityNotFoundException(() => "App not found");
            }

            return CreateEngineAppBundle(app, false, true, false, false);
        }

        /// <summary>
        /// Applies a change set to an existing app in one elevated transaction and returns the
        /// resulting entities.
        /// </summary>
        [RESTMethodLogging(Service = GarvovexService.RepositoryService, UseCase = UseCase.ReplaceApp_Name, AuditActivityLog = true)]
        public EngineAppBundle Replace(EngineAppBundleChange appChanges, Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            // A null change set returns empty child lists and a null app header without touching
            // the repository.
            if (appChanges == null)
            {
                //according to API-spec
                return new EngineAppBundle
                {
                    QAppObjects = new List<EngineAppObject>(),
                    QDataConnections = new List<EngineDataConnection>(),
                    QAppDataSegments = new List<EngineAppDataSegment>(),
                    QAppInternals = new List<EngineAppInternal>()
                };
            }

            // Validation failures are raised as ValidationFailedException through the supplied
            // factory, before any read or write.
            appChanges.ValidateAndPreProcess(id, message => new ValidationFailedException(() => message));

            App returnApp = new App();
            List<AppObject> returnAppObjects = null;
            List<AppDataSegment> returnAppDataSegments = null;
            List<AppInternal> returnAppInternals = null;

            // An app with a stream counts as published; that drives both the publish-time refresh
            // and the later publishing of added objects.
            var dstIsPublished = false;
            // Captured once, before the transaction, so a retried or slow transaction still stamps
            // the time of the request.
            var publishTime = DateTime.UtcNow;

            var app = _appRepository.Get(id, true);
            dstIsPublished = app.Stream != null;
            // The allowance check runs before elevation, so it sees the caller's own privileges.
            _securityAllowance.ReplaceApp(null, app, true);
            using (_privileges.ElevatePrivileges())
            {
                // Stays empty unless the object processor reports added objects through its out
                // parameter.
                var addedObjectRange = Range.Empty;
                _transactionUtility.RunInTransaction(() =>
                {
                    var saved = false;

                    // An app header with an empty ID is treated as no header change. The app is
                    // only updated when the header changed or the app is published, so unchanged
                    // unpublished apps are not rewritten.
                    if (appChanges.QApp != null && appChanges.QApp.qID != Guid.Empty)
                    {
                        saved = true;
                        Domain.Model.EngineApp.From(appChanges.QApp, app, _repositoryEntityCache);
                    }

                    if (dstIsPublished)
                    {
                        saved = true;
                        app.PublishTime = publishTime;
                    }

                    if (saved)
                    {
                        app = _appRepository.Update(app);
                    }

                    returnApp = app;
                    // Each processor receives the full set of operations and false for its fourth
                    // argument. The object processor also reports which of the returned objects
                    // were newly added.
                    returnAppObjects = _engineAppBulkHelper.ProcessAppObjectChanges(app, appChanges.QChangedObjects,
                        AllQOperations, false, out addedObjectRange);

                    returnAppDataSegments = _engineAppBulkHelper.ProcessAppDataSegmentChanges(app,
                        appChanges.QChangedAppDataSegments,
                        AllQOperations, false);

                    returnAppInternals = _engineAppBulkHelper.ProcessAppInternalChanges(app, appChanges.QChangedAppInternals,
                        AllQOperations, false);

                    // The route string is passed through to the static content processor.
                    _engineAppBulkHelper.ProcessStaticContentChanges(app,
                        appChanges.QChangedStaticContent,
                        AllQOperations, "/qrs/app/{id}/replace");
                });

                // Publishing runs in a separate transaction after the changes commit, so a
                // publishing failure does not roll back the replaced content. Example: an app with
                // a stream whose change set adds objects gets those added objects published; an
                // unpublished app never reaches this branch.
                if (dstIsPublished && addedObjectRange.IsValid)
                {
                    _transactionUtility.RunInTransaction(() =>
                    {
                        // Only the items inside the reported range are modified, each replaced by
                        // the result of publishing it.
                        returnAppObjects.ModifyRange(addedObjectRange, x => _appObjectActions.Publish(x, true));
                    });
                }
            }
            // Assumes AdditionalInfo is present; these entries give the log the app id, name and a
            // culture-invariant success message.
            _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = app.ID.ToString();
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = app.Name;
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "App with id '{0}' and name '{1}' was replaced.", app.ID, app.Name);
            // Data connections are never changed by Replace, so that list is always empty.
            return new EngineAppBundle
            {
                QApp = returnApp.AsEngineApp(),
                QAppObjects = returnAppObjects?.Select(EngineShadowExtensions.AsEngineAppObject).ToList() ??
                                new List<EngineAppObject>(),
                QAppDataSegments = returnAppDataSegments?.Select(EngineShadowExtensions.AsEngineAppDataSegment).ToList() ??
                                new List<EngineAppDataSegment>(),
                QAppInternals = returnAppInternals?.Select(EngineShadowExtensions.AsEngineAppInternal).ToList() ??
                                new List<EngineAppInternal>(),
                QDataConnections = new List<EngineDataConnection>()
            };
        }

        /// <summary>
        /// Reads the app without the open-app privilege filter, verifies the action, then builds
        /// the full bundle, whose child reads do use the filter.
        /// </summary>
        private EngineAppBundle EngineAppExport(Guid appId, SecurityActions securityAction, bool doSecurityCheck = true)
        {
            var app = _appRepository.Get(appId, true);
            VerifyAppExportAllowed(app, securityAction, doSecurityCheck);

            return CreateEngineAppBundle(app);
        }

        /// <summary>
        /// The action is validated even when doSecurityCheck is false. For example, OpenExportable
        /// passes Export with false: the range check passes and the rule engine is skipped.
        /// </summary>
        private void VerifyAppExportAllowed(App app, SecurityActions securityAction, bool doSecurityCheck = true)
        {
            if (securityAction != SecurityActions.Export && securityAction != SecurityActions.OfflineAccess)
            {
                throw new ArgumentOutOfRangeException("securityAction", Format.AsInvariant($"SecurityAction must be either {SecurityActions.Export} or {SecurityActions.OfflineAccess}"));
            }

            if (doSecurityCheck && !_securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(), _userContext.Environment(), app, securityAction))
            {
                throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
            }
        }

        /// <summary>
        /// All four flags are false, so only the header and privileges are returned.
        /// </summary>
        private EngineAppBundle CreateCondensedEngineAppBundle(Guid appId)
        {
            return CreateEngineAppBundle(appId, false, false, false, false);
        }

        /// <summary>
        /// The id overload is the one that reads the app with the open-app privilege filter before
        /// delegating.
        /// </summary>
        private EngineAppBundle CreateEngineAppBundle(
            Guid appId, 
            bool includeAppObjects = true,
            bool includeAppDataSegments = true,
            bool includeAppInternals = true,
            bool includeDataConnections = true)
        {
            App app = _appRepository.Get(appId, true, OPEN_APP_PRIVILEGES_FILTER);
            return CreateEngineAppBundle(app, includeAppObjects, includeAppDataSegments, includeAppInternals, includeDataConnections);
        }

        /// <summary>
        /// Common builder for every open and export path; each flag controls whether that child
        /// collection is read.
        /// </summary>
        private EngineAppBundle CreateEngineAppBundle(
            App app, 
            bool includeAppObjects = true,
            bool includeAppDataSegments = true,
            bool includeAppInternals = true,
            bool includeDataConnections = true)
        {
            // Service accounts skip the license check. For other users the license is read
            // elevated and must be present and available.
            if (!_userContext.CurrentUser().IsServiceAccount())
            {
                using (_privileges.ElevatePrivileges())
                {
                    var license = _licenseVault.GetCurrentLicenseWithoutSecurity(
                        LicenseProductLevel.EnterprisePresentationCapacity, _userContext, false);
                    if (license == null || !license.IsAvailable)
                    {
                        throw new SecurityException(() => QRS.repository_core_license_not_available);
                    }
                }
            }

            // The app must be linked to the local node by the sync rules; otherwise it is reported
            // as not found even though the record exists.
            if (!_syncRuleEngine.GetLinkedObjects(new[] { _systemInformation.LocalNode }, app).Any())
            {
                throw new EntityNotFoundException(() => "App binary not available for appId=" + app.ID);
            }

            //Exists to be able to log open app events in repository for customers
            if (_userContext.AdditionalInfo != null)
            {
                _logMaster.SetAdditionalInfoFields(_userContext, app.ID.ToString(), app.Name);
            }

            IEnumerable<AppObject> appObjects = null;
            IEnumerable<AppDataSegment> appDataSegments = null;
            IEnumerable<AppInternal> appInternals = null;
            IEnumerable<DataConnection> dataConnections = null;

            // Each child collection is read with the open-app privilege filter and restricted to
            // rows whose App matches this app.
            if (includeAppObjects)
            {
                appObjects = _appObjectRepository.GetAll(x => x.App != null && x.App.ID == app.ID, true, OPEN_APP_PRIVILEGES_FILTER);
            }

            if (includeAppDataSegments)
            {
                appDataSegments = _appDataSegmentRepository.GetAll(x => x.App != null && x.App.ID == app.ID, true, OPEN_APP_PRIVILEGES_FILTER);
            }

            if (includeAppInternals)
            {
                appInternals = _appInternalRepository.GetAll(x => x.App != null && x.App.ID == app.ID, true, OPEN_APP_PRIVILEGES_FILTER);
            }

            if(includeDataConnections)
            {
                // The cast on the null predicate selects the expression overload; with no
                // predicate, all data connections visible under the filter are returned, not only
                // those tied to this app.
                dataConnections = _dataConnectionRepository.GetAll((Expression<Func<DataConnection, bool>>)null, true, OPEN_APP_PRIVILEGES_FILTER);
            }

            // Engine privileges for the app are attached to the header; they are built even when
            // every child collection is skipped.
            var appPrivileges = _appObjectPrivilegesResourceSupport.GetEnginePrivileges(app.ID).ToList();

            // A skipped collection stays null and becomes an empty list, so callers always receive
            // non-null lists.
            return new EngineAppBundle
            {
                QApp = app.AsEngineApp(appPrivileges),
                QAppObjects = appObjects?.Select(EngineShadowExtensions.AsEngineAppObject).ToList() ?? new List<EngineAppObject>(),
                QAppDataSegments = appDataSegments?.Select(EngineShadowExtensions.AsEngineAppDataSegment).ToList() ?? new List<EngineAppDataSegment>(),
                QAppInternals = appInternals?.Select(EngineShadowExtensions.AsEngineAppInternal).ToList() ?? new List<EngineAppInternal>(),
                QDataConnections = dataConnections?.Select(EngineShadowExtensions.AsEngineDataConnection).ToList() ?? new List<EngineDataConnection>()
            };
        }
    }
}
