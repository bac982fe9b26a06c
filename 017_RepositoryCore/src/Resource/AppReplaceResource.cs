/*
 * Replaces the stored content of one app with that of another and applies engine-sent change sets
 * to an app. Republish reads a target app, collects the object IDs the engine should swap, checks
 * publish rights on the target's stream, copies content references, and asks an engine session to
 * replace the target from the source. Replace applies an EngineAppChange inside one repository
 * transaction: app fields, objects, data segments, internals and uploaded static content. Objects
 * added to a published app are published in a second transaction. Both methods write success text
 * and object identity into the user context's AdditionalInfo for the audit log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Caching;
using System.Runtime.Remoting;
using System.Security;
using System.Web;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Engine;
using Repository.Core.Repository.Common;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Model.Extensions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using Repository.Core.Exceptions;
using Repository.Core.Resource.Support;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Request handler behind app republish and replace. All dependencies are injected and held
    /// read-only, so an instance keeps no per-call state.
    /// </summary>
    internal class AppReplaceResource : IAppReplaceResource
    {
        /// <summary>
        /// Capability name that RepublishTarget checks through the user context before doing any
        /// work.
        /// </summary>
        private const string SelfPublishingCapability = "self-publishing";
        /// <summary>
        /// Endpoint text written into the audit entry when Replace rejects a static content path.
        /// </summary>
        private const string ReplaceEndpoint = "/qrs/app/{id}/replace";

        private readonly IModelRepository<App> _appRepository;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IModelRepository<AppObject> _appObjectRepository;
        private readonly IModelRepository<AppDataSegment> _appDataSegmentRepository;
        private readonly IAppContentReferencesHandler _appContentReferencesHandler;
        private readonly IModelRepository<AppInternal> _appInternalRepository;
        private readonly IEngineSDKFactory _engineFactory;
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly IUserContext _userContext;
        private readonly IRepositoryEntityCache _repositoryEntityCache;
        private readonly IPathTraversalChecker _pathTraversalChecker;
        private readonly IQSLogManager _logManager;
        private readonly ILogMaster _logMaster;
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;
        private readonly IAppObjectActions _appObjectActions;

        public AppReplaceResource(IModelRepository<App> appRepository,
            ITransactionUtility transactionUtility,
            IModelRepository<AppObject> appObjectRepository,
            IModelRepository<AppDataSegment> appDataSegmentRepository,
            IAppContentReferencesHandler appContentReferencesHandler,
            IModelRepository<AppInternal> appInternalRepository,
            IEngineSDKFactory engineFactory,
            ISecurityRuleEngine securityRuleEngine,
            IUserContext userContext,
            IRepositoryEntityCache repositoryEntityCache,
            IPathTraversalChecker pathTraversalChecker,
            IQSLogManager logManager,
            ILogMaster logMaster,
            IRepositoryFolderInformation repositoryFolderInformation,
            IAppObjectActions appObjectActions)
        {
            _appRepository = appRepository;
            _transactionUtility = transactionUtility;
            _appObjectRepository = appObjectRepository;
            _appDataSegmentRepository = appDataSegmentRepository;
            _appContentReferencesHandler = appContentReferencesHandler;
            _appInternalRepository = appInternalRepository;
            _engineFactory = engineFactory;
            _securityRuleEngine = securityRuleEngine;
            _userContext = userContext;
            _repositoryEntityCache = repositoryEntityCache;
            _pathTraversalChecker = pathTraversalChecker;
            _logManager = logManager;
            _logMaster = logMaster;
            _repositoryFolderInformation = repositoryFolderInformation;
            _appObjectActions = appObjectActions;
        }

        /// <summary>
        /// Republishes app id over app appId: appId is the old app being overwritten and id the new
        /// source. The returned App is the target as read at the start, before the engine swap.
        /// </summary>
        [RESTMethodLoggingAttribute(AuditActivityLog = true, UseCase = UseCase.AppRepublish, Service = GarvovexService.Repository)]
        public App Republish(Guid id, Guid appId)
        {
            // Copied into its own local so every lambda below captures this value.
            var originalAppId = appId;
            var targetApp = _appRepository.Get(appId);

            IEnumerable<Guid> changedObjects;
            IEnumerable<Tuple<Guid, string>> parentNames = new List<Tuple<Guid, string>>();
            // A target inside a stream is published. Only its published and approved objects are
            // sent to the engine, and the caller must hold Publish rights on that stream.
            if (targetApp.Stream != null)
            {
                if (
                    !_securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(), _userContext.Environment(), targetApp.Stream, SecurityActions.Publish))
                {
                    throw new Garvovex.Sense.Common.Exceptions.SecurityException(QRS.repository_core_repository_appobjectrepository_update_publish_forbidden);
                }
                // Filtering runs in memory after ToList. The Select is deferred, so the query runs
                // when the engine call enumerates the IDs.
                changedObjects =
                    _appObjectRepository.GetAll(x => x.App != null && x.App.ID == originalAppId)
                        .ToList()
                        .Where(x => x.Published && x.Approved)
                        .Select(x => x.ID);
                // Same query as above, kept as (ID, Name) pairs for the success text about
                // replaced objects.
                parentNames =
                    _appObjectRepository.GetAll(x => x.App != null && x.App.ID == originalAppId)
                        .ToList()
                        .Where(x => x.Published && x.Approved)
                        .Select(x => new Tuple<Guid, string>(x.ID, x.Name) );
            }
            else
            {
                // Unpublished target: every object of the app is sent, and parentNames stays
                // empty.
                changedObjects =
                    _appObjectRepository.GetAll(x => x.App != null && x.App.ID == originalAppId)
                        .Select(x => x.ID);
            }
            // Union drops duplicate IDs. For example, objects {A, B} plus internals {B, C} give
            // {A, B, C}.
            changedObjects = changedObjects.Union(
                _appInternalRepository.GetAll(x => x.App != null && x.App.ID == originalAppId)
                    .Select(x => x.ID));

            Exception engineError = null;
            // The source app is read only for its name in the success text.
            App originalApp = _appRepository.Get(id);

            // Content references are copied for the id/appId pair before the engine replace
            // starts.
            _appContentReferencesHandler.CopyAllContent(id, appId);
            try
            {
                // The session runs as the calling user. It is disposed in Finally whether the
                // promise succeeds or fails.
                var engineSDK = _engineFactory.CreateAsUser(_userContext);
                engineSDK.ReplaceAppFromIDAsync(appId.ToString(), id.ToString(), changedObjects.Select(x => x.ToString()))
                    .Then(result =>
                    {
                        // A false result becomes an exception inside Then, so Catch stores it in
                        // engineError like any engine failure.
                        if (!result)
                        {
                            throw new ServerException("Engine republish returned false");
                        }
                    }).Catch<Exception>(ex => { engineError = ex; })
                    .Finally(()=>engineSDK.Dispose())
                    .Wait();
                // Wait() alone does not surface errors captured by Catch, so the stored error is
                // rethrown here and goes through the translation below.
                if (engineError != null)
                {
                    throw engineError;
                }
            }
            catch (Exception ex1)
            {
                // Only one level of AggregateException is unwrapped before the error is mapped to
                // a repository exception.
                if (ex1 is AggregateException)
                    ex1 = ex1.InnerException;
                throw EngineExceptionTranslation.TranslateException(ex1);
            }

            if (_userContext.AdditionalInfo != null)
            {
                // Joins non-empty object names with a trailing bar. For example, names "Sheet1"
                // and "Sheet2" give "Sheet1|Sheet2|". The result is empty when there is no stream
                // or no named object.
                var parentNamesAggregated = parentNames.Where(obj => !string.IsNullOrEmpty(obj.Item2)).Aggregate("", (current, obj) => current + (obj.Item2 + "|"));
                // The variable is reused to hold the whole message. An empty name list selects the
                // shorter message, and otherwise the joined names are appended as the last
                // argument.
                parentNamesAggregated = string.IsNullOrEmpty(parentNamesAggregated) ? string.Format(CultureInfo.InvariantCulture, /*SuccessInfo:SOURCE=AppReplaceResource.Republish(Guid id, Guid appId), ID=replaceAppAppAppNoDependenciesSuccess*/ "Old app with App id '{0}' and App name '{1}' was republished by user '{2}'. New App id '{3}' and App name '{4}'.", originalAppId, targetApp.Name, _userContext.CurrentRealUser().UserName(), id, originalApp.Name) : string.Format(CultureInfo.InvariantCulture, /*SuccessInfo:SOURCE=AppReplaceResource.Republish(Guid id, Guid appId), ID=replaceAppAppAppSuccess*/ "Old app with App id '{0}' and App name '{1}' was republished by user '{2}'. New App id '{3}' and App name '{4}'. App objects deleted/replaced in old app '{5}'", originalAppId, targetApp.Name, _userContext.CurrentRealUser().UserName(), id, originalApp.Name, parentNamesAggregated);
                // Identity and message describe the source app id, not the returned target.
                _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = originalApp.Name;
                _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = originalApp.ID.ToString();
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = parentNamesAggregated;
            }

            return targetApp;
        }

        /// <summary>
        /// Self-publishing path: looks up app id, finds the app its TargetAppId points to, and
        /// republishes id over it.
        /// </summary>
        public App RepublishTarget(Guid id)
        {
            _userContext.VerifyCapabilityEnabled(SelfPublishingCapability);

            var app = _appRepository.Get(id);
            var targetApp = _appRepository.GetOrDefault(app.TargetAppId);

            // A missing or unknown target is reported as a validation failure, not a not-found
            // error.
            if (targetApp == null)
            {
                throw new ValidationFailedException(QRS.repository_core_resource_appreplaceresource_republish_target_not_found);
            }

            return Republish(id, targetApp.ID);
        }

        /// <summary>
        /// Applies an engine change set to app id and returns a bundle holding the app and every
        /// entity the repository added or updated. Deleted items are not included in the bundle.
        /// </summary>
        [RESTMethodLoggingAttribute(AuditActivityLog = true, UseCase = UseCase.AppReplace, Service = GarvovexService.Repository)]
        public EngineAppBundle Replace(EngineAppChange appChanges, Guid id)
        {
            // Only callers allowed to use the engine API may push changes. Others get
            // System.Security.SecurityException before anything is read.
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new System.Security.SecurityException("Engine API not available for calling service");
            }

            // All lists start empty, so a null change set returns a bundle with no app and empty
            // collections.
            var result = new EngineAppBundle
            {
                QAppObjects = new List<EngineAppObject>(),
                QDataConnections = new List<EngineDataConnection>(),
                QAppDataSegments = new List<EngineAppDataSegment>(),
                QAppInternals = new List<EngineAppInternal>()
            };

            if (appChanges == null)
            {
                return result;
            }
            // Validates the change set against id before any repository access.
            appChanges.ValidateAndPreProcess(id);
            var returnApp = new App();
            var returnAppObjects = new List<AppObject>();
            var returnDataConnectionObjects = new List<DataConnection>();
            var returnAppDataSegments = new List<AppDataSegment>();
            var returnAppInternals = new List<AppInternal>();
            // Set inside the transaction and read after it, so the publish step sees whether the
            // app was in a stream.
            var dstIsPublished = false;
            var objectsToPublish = new List<AppObject>();
            // The app's PublishTime; the objects published afterwards get theirs from the publish
            // step.
            var publishTime = DateTime.UtcNow;
            // Assigned inside the transaction lambda and read after it for the audit fields.
            App dstApp = null;

            _transactionUtility.RunInTransaction(() =>
            {
                // Read with the extra true flag inside the transaction. All later writes for this
                // app go through this instance.
                dstApp = _appRepository.Get(id, true);
                dstIsPublished = dstApp.Stream != null;
                var appModified = false;
                // App fields are copied only when the change set carries an app with a non-empty
                // qID.
                if (appChanges.QApp != null && appChanges.QApp.qID != Guid.Empty)
                {
                    appModified = true;
                    EngineApp.From(appChanges.QApp, dstApp, _repositoryEntityCache);
                }

                // A published app always gets the new PublishTime, so it is updated even when no
                // app fields changed.
                if (dstIsPublished)
                {
                    appModified = true;
                    dstApp.PublishTime = publishTime;
                }

                if (appModified)
                {
                    dstApp = _appRepository.Update(dstApp);
                }
                returnApp = dstApp;

                // Object changes are gathered first and then written in three batches: adds,
                // updates, deletes.
                var addedObjects = new List<AppObject>();
                var updatedObjects = new List<AppObject>();
                var deletedObjectIds = new List<Guid>();

                if (appChanges.QChangedObjects != null)
                {
                    foreach (var changedObject in appChanges.QChangedObjects)
                    {
                        switch (changedObject.QOperation)
                        {
                            // Identify is called before the add so the object has the ID that the
                            // publish step later searches returnAppObjects for.
                            case QOperationEnum.add:
                                AppObject newObject = new AppObject();
                                EngineAppObject.From(changedObject.QItem, newObject, _repositoryEntityCache);
                                newObject.Identify();
                                addedObjects.Add(newObject);
                                // Only added objects are queued for publishing. Updates keep their
                                // current publish state.
                                if (dstIsPublished)
                                {
                                    objectsToPublish.Add(newObject);
                                }
                                break;
                            case QOperationEnum.update:
                                // Updates load the stored object and overlay the engine values
                                // before the batch update.
                                AppObject updatedObject = _appObjectRepository.Get(changedObject.QItem.qID);
                                EngineAppObject.From(changedObject.QItem, updatedObject, _repositoryEntityCache);
                                updatedObjects.Add(updatedObject);
                                break;
                            case QOperationEnum.delete:
                                deletedObjectIds.Add(changedObject.QItemID);
                                break;
                        }
                    }
                }

                // Each batch runs only when it has items, so an empty change list makes no
                // repository call.
                if (addedObjects.Any())
                {
                    returnAppObjects.AddRange(_appObjectRepository.AddMany(addedObjects));
                }

                if (updatedObjects.Any())
                {
                    returnAppObjects.AddRange(
                        _appObjectRepository.UpdateMany(updatedObjects));
                }

                if (deletedObjectIds.Any())
                {
                    // Deleted IDs are passed through without a lookup, and nothing is returned for
                    // them.
                    _appObjectRepository.DeleteMany(deletedObjectIds);
                }

                // Data segments are written one at a time in list order, not batched like objects.
                if (appChanges.QChangedAppDataSegments != null)
                {
                    appChanges.QChangedAppDataSegments.ForEach(changedSegment =>
                    {
                        switch (changedSegment.QOperation)
                        {
                            case QOperationEnum.add:
                                AppDataSegment newSegment = new AppDataSegment();
                                EngineAppDataSegment.From(changedSegment.QItem, newSegment, _repositoryEntityCache);
                                newSegment.Identify();
                                returnAppDataSegments.Add(_appDataSegmentRepository.Add(newSegment));
                                break;
                            case QOperationEnum.update:
                                AppDataSegment updatedSegment = _appDataSegmentRepository.Get(changedSegment.QItem.qID);
                                EngineAppDataSegment.From(changedSegment.QItem, updatedSegment, _repositoryEntityCache);
                                returnAppDataSegments.Add(_appDataSegmentRepository.Update(updatedSegment));
                                break;
                            case QOperationEnum.delete:
                                _appDataSegmentRepository.Delete(changedSegment.QItemID);
                                break;
                        }
                    });
                }

                // Internals follow the same add, update and delete pattern as data segments, one
                // repository call per item.
                if (appChanges.QChangedAppInternals != null)
                {
                    foreach (var changedAppInternal in appChanges.QChangedAppInternals)
                    {
                        switch (changedAppInternal.QOperation)
                        {
                            case QOperationEnum.add:
                                AppInternal newInternal = new AppInternal();
                                EngineAppInternal.From(changedAppInternal.QItem, newInternal, _repositoryEntityCache);
                                newInternal.Identify();
                                returnAppInternals.Add(_appInternalRepository.Add(newInternal));
                                break;
                            case QOperationEnum.update:
                                AppInternal updatedInternal = _appInternalRepository.Get(changedAppInternal.QItem.qID);
                                EngineAppInternal.From(changedAppInternal.QItem, updatedInternal, _repositoryEntityCache);
                                returnAppInternals.Add(_appInternalRepository.Update(updatedInternal));
                                break;
                            case QOperationEnum.delete:
                                _appInternalRepository.Delete(changedAppInternal.QItemID);
                                break;
                        }
                    }
                }

                // Static content files are expected in the app's import folder. Each added item is
                // resolved under that folder and checked before upload.
                if (appChanges.QChangedStaticContent != null)
                {
                    var appTempDirRoot = _repositoryFolderInformation.GetAppImportFilesFolder(dstApp.ID);
                    var paths = new List<UploadFileInfo>();
                    appChanges.QChangedStaticContent.ForEach(changedStaticContent =>
                    {
                        //1. Construct the full path to the file.
                        if (changedStaticContent.QOperation != QOperationEnum.add)
                            return;

                        // Leading backslashes are trimmed so Path.Combine does not treat the item
                        // path as rooted. For example, "\media\a.png" resolves under
                        // appTempDirRoot as "media\a.png".
                        var uploadFilePath = Path.Combine(appTempDirRoot,
                                changedStaticContent.QItem.QFilePath.TrimStart('\\'));
                        //2. Check for path traversal.
                        if (!_pathTraversalChecker.CheckPath(appTempDirRoot, uploadFilePath))
                        {
                            //3. Throw security exception.    
                            var message = string.Format(CultureInfo.InvariantCulture, /*SuccessInfo:SOURCE=AppReplaceResource.Replace(EngineAppChange appChanges, Guid id), ID=replaceAppAppStaticContentMaliciousPath*/ "Attempt to upload app static content outside common temp folder (possibly a path traversal attempt) by user '{0}'", _userContext.CurrentRealUser().UserName());
                            // The rejected attempt is audited as a 403 warning before the throw.
                            // The exception leaves the transaction lambda and stops the whole
                            // replace.
                            _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, dstApp.ID.ToString(), dstApp.Name, ReplaceEndpoint, UseCase.AppReplace, 403, "Possible path traversal", message, logLevel: QSLogLevel.Warning);

                            throw new Garvovex.Sense.Common.Exceptions.SecurityException(QRS.repository_core_staticcontent_contentlibrary_path_traversal);
                        }
                        //4. Add to the file path to the list.
                        paths.Add(new UploadFileInfo(uploadFilePath,
                            changedStaticContent.QItem.QUrlPath));
                    });

                    // With no added files, nothing is uploaded and the import folder is left
                    // untouched.
                    if (paths.Any())
                    {
                        // Uploads every accepted file for the app in one call with an empty
                        // callback.
                        _appContentReferencesHandler.UploadFiles(paths, dstApp.ID, true, false, _ => { });
                        // Deleting the import folder is queued on the transaction instead of run
                        // at once.
                        _transactionUtility.QueueFileSystemRequests(FileSystemRequest.DirectoryDeleteRequest(appTempDirRoot, null,
                                _userContext));
                    }
                }
            });
            // Publishing runs in a separate transaction, only after the first one has finished and
            // its added objects exist.
            if (dstIsPublished)
            {
                _transactionUtility.RunInTransaction(()=> {
                    foreach (var appObject in objectsToPublish)
                    {
                        // The published result replaces the matching entry by ID. First throws if
                        // an added object is missing from returnAppObjects.
                        var returnIndex =
                            returnAppObjects.IndexOf(returnAppObjects.First(x => x.ID == appObject.ID));
                        returnAppObjects[returnIndex] = _appObjectActions.Publish(returnAppObjects[returnIndex], true);
                    }
                });
            }
            // AdditionalInfo is written without a null check here, unlike in Republish.
            _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = dstApp.ID.ToString();
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = dstApp.Name;
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, /*SuccessInfo:SOURCE=AppReplaceResource.Replace(EngineAppChange appChanges, Guid id), ID=replaceAppAppSuccess*/ "App with id '{0}' and name '{1}' was replaced.", dstApp.ID, dstApp.Name);

            // Everything below converts the repository entities back to engine types for the
            // response.
            result.QApp = AppMigrateResource.CreateEngineApp(returnApp);
            returnAppObjects.ForEach(x => result.QAppObjects.Add(EngineAppObject.To(x)));
            // This list is never filled in this method, so QDataConnections is always empty.
            returnDataConnectionObjects.ForEach(x => result.QDataConnections.Add(EngineDataConnection.To(x)));
            returnAppDataSegments.ForEach(x => result.QAppDataSegments.Add(EngineAppDataSegment.To(x)));
            returnAppInternals.ForEach(x => result.QAppInternals.Add(EngineAppInternal.To(x)));
            
            return result;
        }
    }
}
