/*
 * Applies a batch of engine-side changes to one app and its related records, then returns what was
 * written as an engine bundle. Migrate checks engine API access and validates the change set
 * before opening a transaction. Inside it, Migrate loads the app, optionally updates it, records
 * audit details, and processes changes in a fixed order: app objects, data connections, data
 * segments and app internals. Lists captured by the transaction callback collect the added and
 * updated entities. After the callback returns, they are converted with the To mappers, and
 * CreateEngineApp adds the app's stream reference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Security.Claims;

using Garvovex.Sense.Common.Logging;

using Repository.Core.Repository.Common;
using Repository.Core.Security.UserManagement;

using Repository.Domain.Model;
using Repository.Domain.Model.Extensions;
using Repository.Domain.Repository.Common;

using Repository.Core.Security;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Resource
{
    //  [API]
    //  User: Engine
    //  User: User

    //  API Section: Repository
    //  API Section: Repository.Server

    //  API Action: Repository.Application.Migration:Apply
    //  -> Engine.App.AppInternal:Create
    //  -> Engine.App.AppInternal:Update
    //  -> Engine.App.AppInternal:Delete
    //  -> Engine.DataConnection.DataConnection:Create
    //  -> Engine.DataConnection.DataConnection:Read
    //  -> Engine.DataConnection.DataConnection:Update
    //  -> Engine.DataConnection.DataConnection:Delete
    //  -> Engine.App.AppDataSegment:Create
    //  -> Engine.App.AppDataSegment:Update
    //  -> Engine.App.AppDataSegment:Delete
    //  -> Engine.App.App:Create
    //  -> Engine.App.App:Read
    //  -> Engine.App.App:Update
    //  -> Engine.App.App:Delete
    //  -> Engine.App.AppObject:Create
    //  -> Engine.App.AppObject:Read
    //  -> Engine.App.AppObject:Update
    //  -> Engine.App.AppObject:Delete

    internal class AppMigrateResource : IAppMigrateResource
    {
        /// <summary>
        /// One repository per entity kind; Migrate uses each only for the matching section of the
        /// change set.
        /// </summary>
        private readonly IModelRepository<App> _appRepository;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IModelRepository<AppObject> _appObjectRepository;
        private readonly IModelRepository<AppDataSegment> _appDataSegmentRepository;
        private readonly IModelRepository<AppInternal> _appInternalRepository;
        private readonly IModelRepository<DataConnection> _dataConnectionRepository;
        private readonly IUserContext _userContext;
        private readonly IPrivileges _privileges;
        private readonly IRepositoryEntityCache _repositoryEntityCache;

        public AppMigrateResource(
            IModelRepository<App> appRepository,
            ITransactionUtility transactionUtility,
            IModelRepository<AppObject> appObjectRepository,
            IModelRepository<DataConnection> dataConnectionRepository,
            IModelRepository<AppDataSegment> appDataSegmentRepository,
            IModelRepository<AppInternal> appInternalRepository,
            IUserContext userContext,
            IPrivileges privileges,
            IRepositoryEntityCache repositoryEntityCache
        ) {
            _appRepository = appRepository;
            _transactionUtility = transactionUtility;
            _appObjectRepository = appObjectRepository;
            _dataConnectionRepository = dataConnectionRepository;
            _appDataSegmentRepository = appDataSegmentRepository;
            _appInternalRepository = appInternalRepository;
            _userContext = userContext;
            _privileges = privileges;
            _repositoryEntityCache = repositoryEntityCache;
        }

        /// <summary>
        /// Converts the app with EngineApp.To, then replaces the stream with a minimal
        /// EngineDummyStream that carries only the stream's name and id. When the app has no
        /// stream, the result keeps whatever EngineApp.To produced.
        /// </summary>
        internal static EngineApp CreateEngineApp(App app) {
            EngineApp result = EngineApp.To(app);
            if (app.Stream != null) {
                result.Stream = new EngineDummyStream() {
                    Name = app.Stream.Name,
                    Id = app.Stream.ID
                };
            }
            return result;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, UseCase = UseCase.AppMigration, AuditActivityLog = true)]
        public EngineAppBundle Migrate(EngineAppChange appChanges, Guid id)
        {

            // Only Engine or windows users with EXTENDED_SECURITY bit allowed
            if (!_userContext.EngineApiAccessAllowed) {
                // This check runs before validation, so a caller without engine API access gets a
                // SecurityException even for a malformed change set.
                throw new SecurityException("Engine API not available for calling service");
            }

            // Runs before the transaction starts, so an exception thrown here ends the call before
            // any repository read or write in this method.
            appChanges.ValidateAndPreProcess(id);

            // Starts as a blank App and is replaced only when the app itself is updated. For
            // example, if QApp is null or its qID is Guid.Empty, the bundle's QApp is built from
            // this blank App, not from the stored app.
            App returnApp = new App();
            // These lists are declared outside the transaction callback so the lambda can fill
            // them and the code after RunInTransaction can read them.
            List<AppObject> returnAppObjects = new List<AppObject>();
            List<DataConnection> returnDataConnections = new List<DataConnection>();
            List<AppDataSegment> returnAppDataSegments = new List<AppDataSegment>();
            List<AppInternal> returnAppInternals = new List<AppInternal>();

            // Every load and write for the migration happens inside this one callback, in the
            // order app, objects, data connections, segments, internals.
            _transactionUtility.RunInTransaction(() => {
                // This loaded app is also passed to every UserContextSwitcher below and used for
                // the audit fields, even when the app itself is not updated.
                App app = _appRepository.Get(id, true);

                // EngineApp.From copies the incoming values onto the loaded entity, which is then
                // saved. An empty qID is treated the same as having no app change.
                if (appChanges.QApp != null && appChanges.QApp.qID != Guid.Empty) {
                    EngineApp.From(appChanges.QApp, app, _repositoryEntityCache);
                    returnApp = _appRepository.Update(app, false);
                }

                // Audit fields are set only when the context provides an AdditionalInfo
                // dictionary. They read the app's name after any update above has been applied.
                if (_userContext.AdditionalInfo != null) {
                    _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = app.Name;
                    _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = app.AppId;
                    _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = String.Format(
                        CultureInfo.InvariantCulture,
                        "App with id '{0}' and name '{1}' was migrated by user by user '{2}\\{3}'",
                        app.ID,
                        app.Name,
                        _userContext.CurrentUser().UserId,
                        _userContext.CurrentUser().UserDirectory);
                }

                // Unlike the other kinds, app objects are gathered first and then written in three
                // batch calls: adds, then updates, then deletes.
                List<AppObject> toBeAdded = new List<AppObject>();
                List<AppObject> toBeModified = new List<AppObject>();
                List<Guid> toBeDeleted = new List<Guid>();

                if (appChanges.QChangedObjects != null) {
                    foreach (var castObj in appChanges.QChangedObjects) {
                        // The switch has no default, so an operation other than add, update or
                        // delete is silently skipped.
                        switch (castObj.QOperation) {
                            case QOperationEnum.add:
                                // The switched context is disposed at the end of this block, so it
                                // is active only while the object is mapped and identified, not
                                // during the later AddMany.
                                using (var userContext = new UserContextSwitcher(app, this._userContext)) {                                    
                                    AppObject newEntry = new AppObject();
                                    EngineAppObject.From(castObj.QItem, newEntry, _repositoryEntityCache);
                                    newEntry.Identify();
                                    toBeAdded.Add(newEntry);
                                }

                                break;
                            case QOperationEnum.update:
                                // Updates look up the existing object by QItem.qID, while deletes
                                // use QItemID.
                                AppObject app_object = _appObjectRepository.Get(castObj.QItem.qID, false);
                                EngineAppObject.From(castObj.QItem, app_object, _repositoryEntityCache);
                                toBeModified.Add(app_object);
                                break;
                            case QOperationEnum.delete:
                                toBeDeleted.Add(castObj.QItemID);
                                break;
                        }
                    }
                }

                // The Any checks skip repository calls for empty lists. Entities returned by both
                // AddMany and UpdateMany go into the result, but deleted ids are not returned.
                if (toBeAdded.Any()) {
                    returnAppObjects.AddRange(_appObjectRepository.AddMany(toBeAdded, false));
                }
                if (toBeModified.Any()) {
                    returnAppObjects.AddRange(_appObjectRepository.UpdateMany(toBeModified, false));
                }
                if (toBeDeleted.Any()) {
                    _appObjectRepository.DeleteMany(toBeDeleted);
                }

                if (appChanges.QChangedDataConnections != null) {
                    foreach (EngineDataConnectionChange dataConnectionChange in appChanges.QChangedDataConnections) {
                        DataConnection dataConnection = null;

                        switch (dataConnectionChange.QOperation) {
                            case QOperationEnum.add:
                                // The lookup by name runs with security disabled, so a connection
                                // that already exists is found regardless of the caller's
                                // privileges. A match is reused and returned unchanged instead of
                                // being added again.
                                using (_privileges.DisableSecurity()) {
                                    dataConnection = _dataConnectionRepository.GetOrDefault(x => x.Name == dataConnectionChange.QItem.qName);
                                }

                                // Here the switched context covers both creation and the Add call,
                                // and it is also active when an existing connection is added to
                                // the results.
                                using (var userContext = new UserContextSwitcher(app, _userContext)) {
                                    if (dataConnection == null) {
                                        dataConnection = new DataConnection();
                                        EngineDataConnection.From(dataConnectionChange.QItem, dataConnection, _repositoryEntityCache);
                                        dataConnection.Identify();
                                        dataConnection = _dataConnectionRepository.Add(dataConnection, false);
                                    }
                                    returnDataConnections.Add(dataConnection);
                                }
                                break;
                            case QOperationEnum.update:
                                // Maps the incoming values onto the stored connection and returns
                                // the saved result.
                                dataConnection = _dataConnectionRepository.Get(dataConnectionChange.QItem.qID, false);
                                EngineDataConnection.From(dataConnectionChange.QItem, dataConnection, _repositoryEntityCache);
                                returnDataConnections.Add(_dataConnectionRepository.Update(dataConnection, false));
                                break;
                            case QOperationEnum.delete:
                                // Deleted connections are removed by QItemID and do not appear in
                                // the returned bundle.
                                _dataConnectionRepository.Delete(dataConnectionChange.QItemID);
                                break;
                        }
                    }
                }

                if (appChanges.QChangedAppDataSegments != null) {
                    // Each segment is written as soon as it is processed rather than batched. Adds
                    // run their mapping, identification and Add inside the switched context.
                    appChanges.QChangedAppDataSegments.ForEach(changedSegment => {
                        switch (changedSegment.QOperation) {
                            case QOperationEnum.add:
                                using (new UserContextSwitcher(app, _userContext)) {
                                    AppDataSegment dataSegment = new AppDataSegment();
                                    EngineAppDataSegment.From(changedSegment.QItem, dataSegment, _repositoryEntityCache);
                                    dataSegment.Identify();
                                    returnAppDataSegments.Add(_appDataSegmentRepository.Add(dataSegment, false));
                                }
                                break;
                            case QOperationEnum.update:
                                AppDataSegment entry = _appDataSegmentRepository.Get(changedSegment.QItem.qID, false);
                                EngineAppDataSegment.From(changedSegment.QItem, entry, _repositoryEntityCache);
                                returnAppDataSegments.Add(_appDataSegmentRepository.Update(entry, false));
                                break;
                            case QOperationEnum.delete:
                                _appDataSegmentRepository.Delete(changedSegment.QItemID);
                                break;
                        }
                    });
                }

                if (appChanges.QChangedAppInternals != null) {
                    // App internals follow the same per-item pattern as segments: add under the
                    // switched context, update by QItem.qID, delete by QItemID.
                    foreach (EngineAppInternalChange changedObj in appChanges.QChangedAppInternals) {
                        AppInternal entry;
                        switch (changedObj.QOperation) {
                            case QOperationEnum.add:
                                using (var userContext = new UserContextSwitcher(app, _userContext)) {
                                    entry = new AppInternal();
                                    EngineAppInternal.From(changedObj.QItem, entry, _repositoryEntityCache);
                                    entry.Identify();
                                    returnAppInternals.Add(_appInternalRepository.Add(entry, false));
                                }
                                break;
                            case QOperationEnum.update:
                                entry = _appInternalRepository.Get(changedObj.QItem.qID, false);
                                EngineAppInternal.From(changedObj.QItem, entry, _repositoryEntityCache);
                                returnAppInternals.Add(_appInternalRepository.Update(entry, false));
                                break;
                            case QOperationEnum.delete:
                                _appInternalRepository.Delete(changedObj.QItemID);
                                break;
                        }
                    }
                }
            });

            // Every list in the bundle is initialized, so a section with no changes comes back as
            // an empty list rather than null.
            EngineAppBundle result = new EngineAppBundle() {
                QAppObjects = new List<EngineAppObject>(),
                QDataConnections = new List<EngineDataConnection>(),
                QAppDataSegments = new List<EngineAppDataSegment>(),
                QAppInternals = new List<EngineAppInternal>()
            };
            // QApp is always set, built from the updated app or from the blank App when no app
            // change was applied.
            result.QApp = CreateEngineApp(returnApp);
            returnAppObjects.ForEach(x => result.QAppObjects.Add(EngineAppObject.To(x)));
            returnDataConnections.ForEach(x => result.QDataConnections.Add(EngineDataConnection.To(x)));
            returnAppDataSegments.ForEach(x => result.QAppDataSegments.Add(EngineAppDataSegment.To(x)));
            returnAppInternals.ForEach(x => result.QAppInternals.Add(EngineAppInternal.To(x)));
            return result;
        }
    }
}
