/*
 * Applies a bundle of engine-side app changes to the repository: the app record, its objects, data
 * segments, internals, data connections and static content files. Copy and Bulk both call
 * ProcessBulk and differ only in the set of operations they permit. ProcessBulk validates the
 * bundle and marks the app as being under a bulk operation. Inside one transaction it loads and
 * authorizes the app, then passes each change list to its Process method in a fixed order. Each
 * Process method sorts its changes into add, update and delete lists first, then writes adds,
 * updates and deletes in that order, returning the added and updated entities.
 */
#nullable enable

using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Seeding;
using Repository.Core.StaticContent;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Model.Extensions;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SecurityException = Garvovex.Sense.Common.Exceptions.SecurityException;

namespace Repository.Core.Resource.Support
{
    /// <summary>
    /// Holds no per-call state beyond its injected collaborators. Every Process method builds its
    /// working lists locally, so one instance can serve successive calls.
    /// </summary>
    internal class EngineAppBulkHelper : IEngineAppBulkHelper
    {
        /// <summary>
        /// Compared with the pattern form of "is" against a constant string, which is an ordinal,
        /// case-sensitive equality test. A type of "File" would not be converted to a folder.
        /// </summary>
        private const string DATA_CONNECTION_TYPE_FILE = "file";
        private const string DATA_CONNECTION_TYPE_FOLDER = "folder";
        private const long BULK_UPDATE_PRIVILEGES_FILTER = 6958L;

        private readonly IModelRepository<AppDataSegment> _appDataSegmentRepository;
        private readonly IModelRepository<AppInternal> _appInternalRepository;
        private readonly IAppContentReferencesHandler _appContentReferencesHandler;
        private readonly IPathTraversalChecker _pathTraversalChecker;
        private readonly IModelRepository<AppObject> _appObjectRepository;
        private readonly IQSLogManager _logManager;
        private readonly IModelRepository<App> _appRepository;
        private readonly IModelRepository<DataConnection> _dataConnectionRepository;
        private readonly IPrivileges _privileges;
        private readonly IRepositoryEntityCache _repositoryEntityCache;
        private readonly ILogMaster _logMaster;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IUserContext _userContext;
        private readonly IBulkTracker _bulkTracker;
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;
        private readonly ISecurityFilter _securityFilter;
        /// <summary>
        /// Logger created once in the constructor, for the Qix facility and tagged with this
        /// class's type. ValidateOperation writes rejected operations to it.
        /// </summary>
        private readonly IQSLog _appLog;

        /// <summary>
        /// Expression-bodied, so each access builds a new set. Callers never share one instance,
        /// and one caller cannot change what another sees. Copy permits only add.
        /// </summary>
        private static HashSet<QOperationEnum> AddQOperation => new() { QOperationEnum.add };
        /// <summary>
        /// Bulk permits add, update and delete. Neither this set nor the add-only set contains
        /// AddOrUpdate, so an AddOrUpdate change that arrives through Copy or Bulk fails validation
        /// and aborts the call.
        /// </summary>
        private static HashSet<QOperationEnum> AddUpdateDeleteQOperations => new() { QOperationEnum.add, QOperationEnum.update, QOperationEnum.delete };

        public EngineAppBulkHelper(
            IModelRepository<App> appRepository,
            IQSLogManager logManager,
            ITransactionUtility transactionUtility,
            IModelRepository<AppObject> appObjectRepository,
            IModelRepository<DataConnection> dataConnectionRepository,
            IModelRepository<AppDataSegment> appDataSegmentRepository,
            IModelRepository<AppInternal> appInternalRepository,
            IAppContentReferencesHandler appContentReferencesHandler,
            IPathTraversalChecker pathTraversalChecker,
            IUserContext userContext,
            IPrivileges privileges,
            IRepositoryEntityCache repositoryEntityCache,
            ILogMaster logMaster,
            IBulkTracker bulkTracker,
            IRepositoryFolderInformation repositoryFolderInformation,
            ISecurityFilter securityFilter)
        {
            _appRepository = appRepository;
            _logManager = logManager;
            _transactionUtility = transactionUtility;
            _appObjectRepository = appObjectRepository;
            _dataConnectionRepository = dataConnectionRepository;
            _appDataSegmentRepository = appDataSegmentRepository;
            _appInternalRepository = appInternalRepository;
            _appContentReferencesHandler = appContentReferencesHandler;
            _pathTraversalChecker = pathTraversalChecker;
            _userContext = userContext;
            _privileges = privileges;
            _repositoryEntityCache = repositoryEntityCache;
            _logMaster = logMaster;
            _bulkTracker = bulkTracker;
            _repositoryFolderInformation = repositoryFolderInformation;
            _securityFilter = securityFilter;
            // The logger is obtained through the injected log manager while the constructor runs,
            // so logManager must be usable at construction time and not only later.
            _appLog = logManager.GetLogger(Facility.Qix, GetType());
        }

        /// <summary>
        /// Guards one change at a time. The message is passed as a factory so the string is built
        /// only when the operation is rejected. A rejection logs the message and throws
        /// PersistenceFailedException, which the callers let propagate.
        /// </summary>
        private void ValidateOperation(QOperationEnum operation, HashSet<QOperationEnum> allowedOperations, Func<string> errorMessage)
        {
            if (allowedOperations.Contains(operation))
            {
                return;
            }
            _appLog.Error(errorMessage);
            throw new PersistenceFailedException();
        }

        /// <summary>
        /// Operations that pass validation but are not add, AddOrUpdate, update or delete match no
        /// case and are skipped without error. Because every change is validated before any
        /// repository write, one disallowed change leaves this method's entities untouched.
        /// </summary>
        public List<AppObject> ProcessAppObjectChanges(App app, IList<EngineAppObjectChange> changes, HashSet<QOperationEnum> allowedOperations, bool useAppOwnerForAddOperations, out Range addedObjectRange)
        {
            var returnAppObjects = new List<AppObject>();

            // Set before the empty check so the out parameter is always assigned. With null or
            // empty changes the caller gets Range.Empty and an empty list.
            addedObjectRange = Range.Empty;
            if (changes == null || !changes.Any())
            {
                return returnAppObjects;
            }

            var appObjectsToAdd = new List<AppObject>();
            var appObjectsToUpdate = new List<AppObject>();
            var appObjectIdsToDelete = new List<Guid>();

            changes.ForEach(appObjectChange =>
            {
                var operation = appObjectChange.QOperation;
                ValidateOperation(operation, allowedOperations, () => $"Failed processing app object for appId={app.ID}. QOperation not allowed to be {operation}");
                switch (operation)
                {
                    case QOperationEnum.add:
                    case QOperationEnum.AddOrUpdate:
                        {
                            // Add and AddOrUpdate both create a brand-new entity here. AddOrUpdate
                            // never looks up an existing object, so it always produces an insert.
                            var appObject = new AppObject();
                            EngineAppObject.From(appObjectChange.QItem, appObject, _repositoryEntityCache);
                            // Identify is called on the new entity before it is queued, which
                            // gives the add path a step the update path does not have.
                            appObject.Identify();
                            appObjectsToAdd.Add(appObject);
                            break;
                        }
                    case QOperationEnum.update:
                        {
                            // Updates load the stored entity by the item's qID and copy the
                            // incoming fields onto it. Deletes instead use the change's QItemID
                            // and need no loaded item.
                            var appObject = _appObjectRepository.Get(appObjectChange.QItem.qID);
                            EngineAppObject.From(appObjectChange.QItem, appObject, _repositoryEntityCache);
                            appObjectsToUpdate.Add(appObject);
                            break;
                        }
                    case QOperationEnum.delete:
                        {
                            appObjectIdsToDelete.Add(appObjectChange.QItemID);
                            break;
                        }
                }
            });

            // Wrapped in a delegate so the same insert can run either directly or inside the app
            // owner's user context, chosen by the flag below.
            Action addNewAppObjects = () =>
            {
                returnAppObjects.AddRange(_appObjectRepository.AddMany(appObjectsToAdd));
            };

            if (useAppOwnerForAddOperations)
            {
                SwitchUserContext(app, addNewAppObjects);
            }
            else
            {
                addNewAppObjects();
            }

            // Adds are appended to the result first, so when AddMany returns one entity per input
            // they occupy the leading indexes. For example, three adds and two updates give a
            // five-item list with the range 0 to 2.
            addedObjectRange = RangeExtensions.to(0, appObjectsToAdd.Count - 1);

            // Updates are written after adds and before deletes. The returned list therefore holds
            // added entities followed by updated ones; deleted items are not returned.
            returnAppObjects.AddRange(_appObjectRepository.UpdateMany(appObjectsToUpdate));
            _appObjectRepository.DeleteMany(appObjectIdsToDelete);
            return returnAppObjects;
        }

        /// <summary>
        /// Mirrors the app object flow, with three differences. It skips the reserved upload-folder
        /// connection, it reuses an existing connection found by name instead of adding a
        /// duplicate, and it can convert file connections to folder connections.
        /// </summary>
        public List<DataConnection> ProcessDataConnectionChanges(App app, IList<EngineDataConnectionChange> changes, HashSet<QOperationEnum> allowedOperations, bool useAppOwnerForAddOperations, bool switchFileDataConnectionToFolder)
        {
            var returnDataConnections = new List<DataConnection>();
            if (changes == null || !changes.Any())
            {
                return returnDataConnections;
            }
            List<DataConnection> dataConnectionsToAdd = new List<DataConnection>();
            List<DataConnection> dataConnectionsToUpdate = new List<DataConnection>();
            List<Guid> dataConnectionIdsToDelete = new List<Guid>();

            changes.ForEach(dataConnectionChange =>
            {
                // Skips any change that refers to the seeded file upload folder connection, either
                // by change id or by item id. It also skips an item named AttachedFiles in any
                // letter case. Null-conditional access keeps changes without a QItem, such as
                // deletes, from throwing here.
                if (dataConnectionChange.QItemID == SeedConstants.FileUploadFolderConnectionId || dataConnectionChange.QItem?.qID == SeedConstants.FileUploadFolderConnectionId || string.Compare(dataConnectionChange.QItem?.qName, "AttachedFiles", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return;
                }

                var operation = dataConnectionChange.QOperation;
                ValidateOperation(operation, allowedOperations, () => $"Failed processing data connection for appId={app.ID}. QOperation not allowed to be {operation}");

                switch (operation)
                {
                    case QOperationEnum.add:
                    case QOperationEnum.AddOrUpdate:
                        DataConnection dataConnection;
                        // The name lookup runs under elevated privileges, and the elevation is
                        // disposed as soon as the lookup ends. That way the check can find a
                        // same-named connection without the caller's rights limiting it, while the
                        // rest of the method runs without elevation.
                        using (_privileges.ElevatePrivileges())
                        {
                            dataConnection = _dataConnectionRepository.GetOrDefault(x => x.Name == dataConnectionChange.QItem.qName);
                        }
                        // When a connection with that name already exists, nothing is added and it
                        // is not included in the returned list. An add for an existing name is
                        // silently ignored rather than merged.
                        if (dataConnection is null)
                        {
                            dataConnection = new DataConnection();
                            EngineDataConnection.From(dataConnectionChange.QItem, dataConnection, _repositoryEntityCache);
                            // Applied only to newly built connections on the add path and to
                            // loaded ones on the update path. ProcessBulk always passes true, so a
                            // bundle never stores a file-type connection.
                            if (switchFileDataConnectionToFolder && dataConnection.Type is DATA_CONNECTION_TYPE_FILE)
                            {
                                dataConnection.Type = DATA_CONNECTION_TYPE_FOLDER;
                            }
                            dataConnection.Identify();
                            dataConnectionsToAdd.Add(dataConnection);
                        }
                        break;
                    case QOperationEnum.update:
                        dataConnection = _dataConnectionRepository.Get(dataConnectionChange.QItem.qID);
                        EngineDataConnection.From(dataConnectionChange.QItem, dataConnection, _repositoryEntityCache);
                        if (switchFileDataConnectionToFolder && dataConnection.Type is DATA_CONNECTION_TYPE_FILE)
                        {
                            dataConnection.Type = DATA_CONNECTION_TYPE_FOLDER;
                        }
                        dataConnectionsToUpdate.Add(dataConnection);
                        break;
                    case QOperationEnum.delete:
                        dataConnectionIdsToDelete.Add(dataConnectionChange.QItemID);
                        break;
                }
            });

            Action addNewDataConnections = () =>
            {
                returnDataConnections.AddRange(_dataConnectionRepository.AddMany(dataConnectionsToAdd));
            };
            if (useAppOwnerForAddOperations)
            {
                SwitchUserContext(app, addNewDataConnections);
            }
            else
            {
                addNewDataConnections();
            }

            // As with app objects, the order is adds, then updates, then deletes. The returned
            // list holds only newly added connections followed by updated ones.
            returnDataConnections.AddRange(_dataConnectionRepository.UpdateMany(dataConnectionsToUpdate));
            _dataConnectionRepository.DeleteMany(dataConnectionIdsToDelete);

            return returnDataConnections;
        }

        /// <summary>
        /// Follows the same classify-then-write sequence as app objects, with no range output.
        /// AddOrUpdate again always inserts a new segment.
        /// </summary>
        public List<AppDataSegment> ProcessAppDataSegmentChanges(App app, IList<EngineAppDataSegmentChange> changes, HashSet<QOperationEnum> allowedOperations, bool useAppOwnerForAddOperations)
        {
            var returnAppDataSegments = new List<AppDataSegment>();
            if (changes == null || !changes.Any())
            {
                return returnAppDataSegments;
            }

            var appDataSegmentsToAdd = new List<AppDataSegment>();
            var appDataSegmentsToUpdate = new List<AppDataSegment>();
            var appDataSegmentIdsToDelete = new List<Guid>();
            changes.ForEach(appDataSegmentChange =>
            {
                var operation = appDataSegmentChange.QOperation;
                ValidateOperation(operation, allowedOperations, () => $"Failed processing app data segment for appId={app.ID}. QOperation not allowed to be {operation}");

                switch (operation)
                {
                    case QOperationEnum.add:
                    case QOperationEnum.AddOrUpdate:
                        {
                            var appDataSegment = new AppDataSegment();
                            EngineAppDataSegment.From(appDataSegmentChange.QItem, appDataSegment, _repositoryEntityCache);
                            appDataSegment.Identify();
                            appDataSegmentsToAdd.Add(appDataSegment);
                            break;
                        }
                    case QOperationEnum.update:
                        {
                            var appDataSegment = _appDataSegmentRepository.Get(appDataSegmentChange.QItem.qID);
                            EngineAppDataSegment.From(appDataSegmentChange.QItem, appDataSegment, _repositoryEntityCache);
                            appDataSegmentsToUpdate.Add(appDataSegment);
                            break;
                        }
                    case QOperationEnum.delete:
                        {
                            appDataSegmentIdsToDelete.Add(appDataSegmentChange.QItemID);
                            break;
                        }
                }
            });

            Action addNewAppDataSegments = () =>
            {
                returnAppDataSegments.AddRange(_appDataSegmentRepository.AddMany(appDataSegmentsToAdd));
            };

            if (useAppOwnerForAddOperations)
            {
                SwitchUserContext(app, addNewAppDataSegments);
            }
            else
            {
                addNewAppDataSegments();
            }

            returnAppDataSegments.AddRange(_appDataSegmentRepository.UpdateMany(appDataSegmentsToUpdate));
            _appDataSegmentRepository.DeleteMany(appDataSegmentIdsToDelete);

            return returnAppDataSegments;
        }

        /// <summary>
        /// Same pattern for app internals: every change is validated first, then new internals are
        /// inserted (optionally as the app owner), then updated, then deleted by QItemID.
        /// </summary>
        public List<AppInternal> ProcessAppInternalChanges(App app, IList<EngineAppInternalChange> changes, HashSet<QOperationEnum> allowedOperations, bool useAppOwnerForAddOperations)
        {
            var returnAppInternals = new List<AppInternal>();
            if (changes == null || !changes.Any())
            {
                return returnAppInternals;
            }

            var appInternalsToAdd = new List<AppInternal>();
            var appInternalsToUpdate = new List<AppInternal>();
            var appInternalIdsToDelete = new List<Guid>();
            changes.ForEach(appDataInternalChange =>
            {
                var operation = appDataInternalChange.QOperation;
                ValidateOperation(operation, allowedOperations, () => $"Failed processing app internal for appId={app.ID}. QOperation not allowed to be {operation}");

                switch (operation)
                {
                    case QOperationEnum.add:
                    case QOperationEnum.AddOrUpdate:
                        {
                            var appInternal = new AppInternal();
                            EngineAppInternal.From(appDataInternalChange.QItem, appInternal, _repositoryEntityCache);
                            appInternal.Identify();
                            appInternalsToAdd.Add(appInternal);
                            break;
                        }
                    case QOperationEnum.update:
                        {
                            var appInternal = _appInternalRepository.Get(appDataInternalChange.QItem.qID);
                            EngineAppInternal.From(appDataInternalChange.QItem, appInternal, _repositoryEntityCache);
                            appInternalsToUpdate.Add(appInternal);
                            break;
                        }
                    case QOperationEnum.delete:
                        {
                            appInternalIdsToDelete.Add(appDataInternalChange.QItemID);
                            break;
                        }
                }
            });

            Action addNewAppInternals = () =>
            {
                returnAppInternals.AddRange(_appInternalRepository.AddMany(appInternalsToAdd));
            };

            if (useAppOwnerForAddOperations)
            {
                SwitchUserContext(app, addNewAppInternals);
            }
            else
            {
                addNewAppInternals();
            }

            returnAppInternals.AddRange(_appInternalRepository.UpdateMany(appInternalsToUpdate));
            _appInternalRepository.DeleteMany(appInternalIdsToDelete);

            return returnAppInternals;
        }

        /// <summary>
        /// Turns add changes into file uploads from the app's import folder. Nothing is returned,
        /// and update and delete changes pass validation but are ignored. Any path check failure
        /// throws, which aborts the enclosing transaction when called from ProcessBulk.
        /// </summary>
        public void ProcessStaticContentChanges(App app, IList<EngineStaticContentChange> changes, HashSet<QOperationEnum> allowedOperations, string logEndpoint)
        {
            if (changes == null || !changes.Any())
            {
                return;
            }

            // Every uploaded file must resolve inside this per-app import folder. The folder is
            // also queued for deletion once uploads are registered.
            string appTempDirRoot = _repositoryFolderInformation.GetAppImportFilesFolder(app.ID);
            var paths = new List<UploadFileInfo>();

            changes.ForEach(staticContentChange =>
            {
                var operation = staticContentChange.QOperation;
                ValidateOperation(operation, allowedOperations, () => $"Failed processing static content for appId={app.ID}. QOperation not allowed to be {operation}");

                // only handle Add operations
                if (operation != QOperationEnum.add)
                {
                    return;
                }

                // Leading backslashes are trimmed because Path.Combine returns the second argument
                // unchanged when it is rooted. A value like "\x.png" would otherwise drop the
                // import folder prefix before the traversal check runs.
                string currentFile = Path.Combine(appTempDirRoot, staticContentChange.QItem.QFilePath.TrimStart('\\'));
                // The combined path is checked against the import root before being recorded. A
                // failure writes an audit entry with status 403 that names the real user, using
                // the endpoint passed in by the caller, and then throws a SecurityException.
                if (!_pathTraversalChecker.CheckPath(appTempDirRoot, currentFile))
                {
                    var msg = $"Attempt to upload app static content outside common temp folder (possibly a path traversal attempt) by user '{_userContext.CurrentRealUser().UserName()}'";
                    _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, app.ID.ToString(), app.Name, logEndpoint, UseCase.AuthorizationError, 403, "Possible path traversal", msg);
                    throw new SecurityException(() => QRS.repository_core_staticcontent_contentlibrary_path_traversal);
                }

                paths.Add(new UploadFileInfo(
                        sourceFilePath: currentFile,
                        relativePath: staticContentChange.QItem.QUrlPath));
            });

            // Uploads and folder cleanup happen only when at least one add survived. Files are
            // overwritten if present, and source files are kept so the queued directory delete can
            // remove them.
            if (paths.Any())
            {
                _appContentReferencesHandler.UploadFiles(paths, app.ID, overwrite: true, keepSourceFiles: true, propertySetDuringCreation: appContent => { });
                // The import directory is queued with the transaction utility rather than deleted
                // at once, so its removal goes through the same request queue as other file system
                // work.
                _transactionUtility.QueueFileSystemRequests(FileSystemRequest.DirectoryDeleteRequest(appTempDirRoot, null, _userContext));
            }
        }

        /// <summary>
        /// Bundle validation runs before the bulk tracker entry is added, so a malformed bundle
        /// throws without ever marking the app as busy.
        /// </summary>
        private EngineAppBundle ProcessBulk(EngineAppBundleChange appChange, Guid appId, HashSet<QOperationEnum> allowedOperations)
        {
            appChange.ValidateAndPreProcess<ValidationFailedException>(appId, message => new ValidationFailedException(() => message));

            // The tracker entry is added inside try and removed in finally. The app is unmarked
            // whether the transaction succeeds, throws a security error or fails validation
            // partway.
            try
            {
                _bulkTracker.AddBulkOperation(appId);
                App app = null;
                List<AppObject> appObjects = null;
                List<DataConnection> dataConnections = null;
                List<AppDataSegment> appDataSegments = null;
                List<AppInternal> appInternals = null;

                _transactionUtility.RunInTransaction(() =>
                {
                    // Loading the app also checks update privileges, so a caller without them
                    // fails before any change is applied.
                    app = _appRepository.Get(appId);
                    // Throws a forbidden SecurityException before any child change is processed
                    // when the security filter denies updating this app.
                    if (!_securityFilter.AllowUpdate(app, app))
                        throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
                    // The app record itself is rewritten only when the bundle carries an app with
                    // a non-empty id. Otherwise the loaded app is kept as is and only child
                    // collections change.
                    if (appChange.QApp != null && appChange.QApp.qID != Guid.Empty)
                    {
                        EngineApp.From(appChange.QApp, app, _repositoryEntityCache);
                        app = _appRepository.Update(app);
                    }
                    // Children are processed in a fixed order: objects, data segments, internals,
                    // data connections, then static content. Adds here always run as the current
                    // user, and the added-object range is discarded.
                    appObjects = ProcessAppObjectChanges(app, appChange.QChangedObjects, allowedOperations, false, out _);
                    appDataSegments = ProcessAppDataSegmentChanges(app, appChange.QChangedAppDataSegments, allowedOperations, false);
                    appInternals = ProcessAppInternalChanges(app, appChange.QChangedAppInternals, allowedOperations, false);
                    dataConnections = ProcessDataConnectionChanges(app, appChange.QChangedDataConnections, allowedOperations, false, switchFileDataConnectionToFolder: true);
                    ProcessStaticContentChanges(app, appChange.QChangedStaticContent, allowedOperations, "/qrs/app/bulk");
                });

                // Built after the transaction completes. Static content is not echoed back. The
                // null fallbacks give empty lists, so consumers of the response can always
                // enumerate each collection.
                var response = new EngineAppBundle
                {
                    QApp = app.AsEngineApp(),
                    QAppObjects = appObjects?.Select(appObject => appObject.AsEngineAppObject()).ToList() ?? new List<EngineAppObject>(),
                    QAppDataSegments = appDataSegments?.Select(appDataSegment => appDataSegment.AsEngineAppDataSegment()).ToList() ?? new List<EngineAppDataSegment>(),
                    QAppInternals = appInternals?.Select(appInternal => appInternal.AsEngineAppInternal()).ToList() ?? new List<EngineAppInternal>(),
                    QDataConnections = dataConnections?.Select(dataConnection => dataConnection.AsEngineDataConnection()).ToList() ?? new List<EngineDataConnection>(),
                };

                return response;
            }
            finally
            {
                _bulkTracker.RemoveBulkOperation(appId);
            }
        }

        /// <summary>
        /// Copying into a target app allows only add operations. Any update or delete in the bundle
        /// makes the whole copy fail.
        /// </summary>
        public EngineAppBundle Copy(EngineAppBundleChange appChange, Guid targetAppId) => ProcessBulk(appChange, targetAppId, AddQOperation);
        public EngineAppBundle Bulk(EngineAppBundleChange appChange, Guid appId) => ProcessBulk(appChange, appId, AddUpdateDeleteQOperations);

        /// <summary>
        /// The using declaration keeps the switcher alive until the method returns. The action runs
        /// entirely inside the switched context, and the switcher is disposed even if the action
        /// throws.
        /// </summary>
        private void SwitchUserContext(App app, Action action)
        {
            using UserContextSwitcher? userContextSwitcher = new UserContextSwitcher(app, _userContext);
            action();
        }
    }
}
