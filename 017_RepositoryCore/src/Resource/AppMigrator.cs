/*
 * Runs a one-shot migration pass over stored apps and tracks each app's migration through its
 * migration AppStatus row. TriggerAppMigrations chains five steps: wait for the API service, wait
 * for the engine, poll the migration service, mark apps whose migration hash already matches the
 * system hash as Successful, then start migrations for the rest. MigrateApp sends a start request
 * to the migration service and blocks on a TaskCompletionSource kept in a static per-app
 * dictionary. That task is completed by the MigrationCompleted callback or a request failure, or
 * it faults after a 25-minute timeout. Removing the dictionary entry when signalling is also what
 * lets CanStartMigration allow a later attempt for the same app.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using EntityFramework.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.Communication;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Tasks;
using Garvovex.Sense.Logging;
using Repository.Core.Engine;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Services;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Resource
{
    public class AppMigrator : IAppMigrator
    {
        private readonly Lazy<IBaseRESTClientFactory> _restClientFactory;
        private readonly IWorkScope _workScope;
        private readonly IApiService _apiService;
        private readonly IEngineStateMonitor _engineStateMonitor;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IDnsHandler _dnsHandler;
        private readonly IModelRepository<App> _appRepository;
        private readonly IPrivileges _privileges;
        private readonly IQSLog _systemLog;
        private readonly ILifetimeScopeEntityCache _lifetimeScopeEntityCache;
        private readonly ISystemInformation _systemInformation;
        private readonly IQSLogManager _logManager;

        /// <summary>
        /// Shared by every instance and keyed by app ID, so at most one pending completion source
        /// exists per app. The Lazy wrapper means a racing GetOrAdd may build an extra wrapper, but
        /// only the stored one's Value is ever forced, so only one timeout timer starts.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, Lazy<TaskCompletionSource<object>>> _migrationTasks = new ConcurrentDictionary<Guid, Lazy<TaskCompletionSource<object>>>();

        public AppMigrator(Lazy<IBaseRESTClientFactory> restClientFactory, IWorkScope workScope, IApiService apiService, IEngineStateMonitor engineStateMonitor,
            ITransactionUtility transactionUtility, IDnsHandler dnsHandler, IModelRepository<App> appRepository, IPrivileges privileges, IQSLogManager logManager,
            ILifetimeScopeEntityCache lifetimeScopeEntityCache, ISystemInformation systemInformation)
        {
            _restClientFactory = restClientFactory;
            _workScope = workScope;
            _apiService = apiService;
            _engineStateMonitor = engineStateMonitor;
            _transactionUtility = transactionUtility;
            _dnsHandler = dnsHandler;
            _privileges = privileges;
            _appRepository = appRepository;
            // The logger is bound to the governing-repository facility, while the manager itself
            // is kept for the interval triggers, which log on their own.
            _systemLog = logManager.GetLogger(Facility.GoverningRepository, GetType()); ;
            _logManager = logManager;
            _lifetimeScopeEntityCache = lifetimeScopeEntityCache;
            _systemInformation = systemInformation;
        }

        /// <summary>
        /// Returns right away; the chain runs in the background. Any fault in any step skips the
        /// remaining steps, is logged, and resets the in-flight migration statuses so none stays
        /// stuck.
        /// </summary>
        public void TriggerAppMigrations()
        {
            // Taken before the waits begin, so the list of apps to migrate reflects the hashes at
            // trigger time, not when step 5 actually runs.
            var disabledAppIds = GetDisabledAppIds();
            WaitForApiAsync()
                .Then(WaitForEngineAsync)
                .Then(WaitForMigrationServiceAsync)
                .Then(SetAlreadyEnabledAppsToMigrated)
                .Then(() => TriggerAppMigrationsAsync(disabledAppIds))
                .Catch<Exception>(exception =>
                {
                    _systemLog.Error("Error when migrating apps", exception);
                    SetPendingAndOngoingMigrationsToUnknown();
                })
                .FailOnFaulted();
        }

        /// <summary>
        /// Reads every app's ID and MigrationHash with security disabled and keeps those that
        /// AppStateResource.AppIsEnabled rejects against the system's current AppMigrationHash.
        /// </summary>
        private IList<Guid> GetDisabledAppIds()
        {
            return _workScope.Work((IPrivileges privileges, IModelRepository<App> appRepository) =>
            {
                using (privileges.DisableSecurity())
                {
                    var systemMigrationHash = _systemInformation.AppMigrationHash;
                    return appRepository.GetAll()
                        .Select(app => new { app.ID, app.MigrationHash })
                        .Where(pair => !AppStateResource.AppIsEnabled(pair.MigrationHash, systemMigrationHash))
                        .Select(pair => pair.ID)
                        .ToList();
                }
            });
        }

        /// <summary>
        /// Does its work synchronously and returns an already-completed task so it can sit in the
        /// Then chain. The counter is filled inside the work scope and read afterwards only for
        /// logging.
        /// </summary>
        private Task SetAlreadyEnabledAppsToMigrated()
        {
            var enabledAppsCounter = 0;
            _workScope.Work((IPrivileges privileges, IModelRepository<App> appRepository, IModelRepository<AppStatus> appStatusRepository) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    var systemMigrationHash = _systemInformation.AppMigrationHash;
                    var enabledAppIds = appRepository.GetAll()
                        .Select(app => new { app.ID, app.MigrationHash })
                        .Where(pair => AppStateResource.AppIsEnabled(pair.MigrationHash, systemMigrationHash))
                        .Select(app => app.ID).ToList();

                    enabledAppsCounter = enabledAppIds.Count;
                    _systemLog.InfoFormat("AppMigrator step 4: Setting app status to success for {0} apps with up-to-date migration hash",
                        enabledAppsCounter);
                    // All matching apps go through one call, so existing status rows are updated
                    // in a single batch and missing ones are added in another.
                    SetMigrationAppStatus(enabledAppIds, appStatusRepository, AppStatusMigration.Successful, "Set to success by QRS since app migration hash was already up-to-date");
                }
            });
            _systemLog.InfoFormat("AppMigrator step 4: Successfully updated status for {0} apps, proceeding to next step", enabledAppsCounter);
            return Task.FromResult("Set app status for all apps with up-to-date migration hash to 'Successful'");
        }

        /// <summary>
        /// Apps are handled one after another: MigrateApp blocks until each migration completes,
        /// fails or times out, so step 5 can take up to 25 minutes per app.
        /// </summary>
        private Task TriggerAppMigrationsAsync(IList<Guid> appIds)
        {
            _systemLog.InfoFormat("AppMigrator step 5: Asynchronously migrating {0} apps", appIds.Count);
            foreach (var appId in appIds)
            {
                try
                {
                    MigrateApp(appId);
                }
                catch (Exception e)
                {
                    var exception = e;
                    // The loop always steps into InnerException at least once and keeps going
                    // while the result is an AggregateException. For example, Aggregate wrapping
                    // Aggregate wrapping TimeoutException ends at TimeoutException and that app is
                    // skipped. An exception with no inner exception ends at null and is rethrown,
                    // which aborts the remaining apps and triggers the chain's Catch.
                    do
                    {
                        exception = exception.InnerException;
                    } while (exception is AggregateException);

                    if (exception is TimeoutException || exception is AppMigrationException)
                    {
                        continue;
                    }
                    throw;
                }
            }
            _systemLog.InfoFormat("AppMigrator step 5: Successfully triggered {0} app migrations", appIds.Count);
            return Task.FromResult("Triggered calls to migration service for all apps with out-of-date migration hash");
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        public void MigrateApp(Guid appId)
        {
            using (_privileges.ElevatePrivileges())
            {
                if (appId == Guid.Empty || !_appRepository.ExistsByID(appId))
                {
                    throw new ValidationFailedException(string.Format(QRS.repository_core_resource_appmigrateresource_app_does_not_exist, appId));
                }
            }

            // Cleared so the following work scope reads fresh status rows rather than cached
            // entities.
            _lifetimeScopeEntityCache.ClearCache();

            _workScope.WorkAsync<IModelRepository<AppStatus>, IModelRepository<App>, IPrivileges>(async (repository, appRepository, privileges) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    var existingMigrationAppStatus = GetExistingMigrationAppStatus(repository, appId);
                    if (CanStartMigration(existingMigrationAppStatus))
                    {
                        // Ongoing is written before the completion source is registered. A
                        // concurrent call that sees Ongoing or the dictionary entry will therefore
                        // not start a second migration.
                        SetMigrationAppStatus(new List<Guid> { appId }, repository, AppStatusMigration.Ongoing,
                            "App migration started.");
                        var tcsLazy = _migrationTasks.GetOrAdd(appId, GetLazyTaskCompletionSourceWithTimeout());
                        var tcs = tcsLazy.Value;
                        _systemLog.Debug("MigrateApp(Guid appId): TaskCompletionSource for app with id '" + appId +" obtained, calling MigrateAppAsync");
                        // Awaits the shared completion source, which only MigrationCompleted, the
                        // PUT error callback, or the 25-minute timer can finish.
                        await MigrateAppAsync(appId, tcs);
                    }
                    await TaskBuilder.FinishedTask();
                }
            }).Catch((TimeoutException ex) =>
            {
                _workScope.Work((IModelRepository<AppStatus> appStatusRepository, IPrivileges privileges) =>
                {
                    using (privileges.ElevatePrivileges())
                    {
                        SetMigrationAppStatus(new List<Guid> { appId }, appStatusRepository, AppStatusMigration.Failed,
                            "App migration time-out.");
                        // Removes the dictionary entry so the app can be retried later.
                        // TrySetException is harmless here because the timer has already faulted
                        // that same source.
                        TrySignalWaitingTask(appId, ex);
                    }
                });
                throw ex;
            }).Wait();
        }

        /// <summary>
        /// The 25-minute delay starts only when the Lazy's Value is first read, not when the
        /// wrapper is created. TrySetException does nothing if the migration already completed.
        /// </summary>
        private static Lazy<TaskCompletionSource<object>> GetLazyTaskCompletionSourceWithTimeout()
        {
            return new Lazy<TaskCompletionSource<object>>(() =>
            {
                var result = new TaskCompletionSource<object>();
                Task.Delay(TimeSpan.FromMinutes(25))
                    .Then(() => result.TrySetException(new TimeoutException(
                        QRS.repository_core_repository_app_migration_timeout)));
                return result;
            });
        }

        /// <summary>
        /// Pings migrate/ping once per second with no overall timeout, so the chain waits until a
        /// ping succeeds. Only every tenth failed attempt is logged, e.g. attempts 10, 20, 30.
        /// </summary>
        private Task WaitForMigrationServiceAsync()
        {
            var tcs = new TaskCompletionSource<object>();
            var cts = new CancellationTokenSource();
            var restClient = GetRestClient();
            var migrationServicePingCounter = 0;
            var intervalTrigger = new IntervalTrigger(cts.Token, _logManager);
            intervalTrigger.RegisterAction(() => restClient.GetAsync("migrate/ping", response =>
            {
                // Cancelling the token stops further ticks, and TrySetResult tolerates a late
                // second success.
                cts.Cancel();
                _systemLog.Info("AppMigrator step 3: Migration service is running");
                tcs.TrySetResult(null);

            }, exception =>
            {
                if (++migrationServicePingCounter % 10 == 0)
                {
                    _systemLog.Info("AppMigrator step 3: Migration service not running (according to migrate/ping endpoint), still trying. Failed attempts: " + migrationServicePingCounter, exception);
                }
            }));
            // Setting Interval after the action is registered is what starts the ticking.
            intervalTrigger.Interval = TimeSpan.FromSeconds(1);
            return tcs.Task.Finally(() =>
            {
                // Disposal errors are swallowed so they cannot replace the outcome of the wait
                // task.
                try { intervalTrigger.Dispose(); } catch { }
            });
        }

        /// <summary>
        /// Starts the engine state monitor, then checks its state every second until it reports
        /// Running. It logs on every tenth negative check and has no timeout.
        /// </summary>
        private Task WaitForEngineAsync()
        {
            var tcs = new TaskCompletionSource<object>();
            var cts = new CancellationTokenSource();
            _engineStateMonitor.Start();
            var engineStateCheckCounter = 0;
            var trigger = new IntervalTrigger(cts.Token, _logManager);
            trigger.RegisterAction(() =>
            {
                if (_engineStateMonitor.EngineState != ServiceStateEnum.Running)
                {
                    if (++engineStateCheckCounter % 10 == 0)
                        _systemLog.Info("AppMigrator step 2: Engine not running (according to QRS internal engine state monitor)");
                    return;
                }
                cts.Cancel();
                _systemLog.Info("AppMigrator step 2: Engine is running");
                tcs.TrySetResult(null);
            });
            trigger.Interval = TimeSpan.FromSeconds(1);
            return tcs.Task.Finally(() =>
            {
                try { trigger.Dispose(); } catch { }
            });
        }

        private Task WaitForApiAsync()
        {
            var tcs = new TaskCompletionSource<object>();
            if (_apiService.IsStarted)
            {
                _systemLog.Info("AppMigrator step 1: QRS API already started");
                tcs.TrySetResult(null);
            }
            else
            {
                _systemLog.Info("AppMigrator step 1: Waiting for QRS API to start");
                // Declared before assignment so the lambda can refer to itself and unsubscribe on
                // the first Started event.
                EventHandler apiServiceStartedHandler = null;
                apiServiceStartedHandler = (sender, args) =>
                {
                    _apiService.Started -= apiServiceStartedHandler;
                    _systemLog.Info("AppMigrator step 1: QRS API started");
                    tcs.TrySetResult(null);
                };
                _apiService.Started += apiServiceStartedHandler;
            }
            return tcs.Task;
        }

        /// <summary>
        /// A missing status row always allows a start. Otherwise the app must have no pending
        /// completion source and a status other than Successful or Ongoing, so Failed apps and apps
        /// with any other status value can be retried.
        /// </summary>
        private static bool CanStartMigration(AppStatus appStatus)
        {
            return appStatus == null || (!_migrationTasks.ContainsKey(appStatus.App.ID) && appStatus.StatusValue != (int)AppStatusMigration.Successful && appStatus.StatusValue != (int)AppStatusMigration.Ongoing);
        }

        private static AppStatus GetExistingMigrationAppStatus(IModelRepository<AppStatus> repository, Guid appId)
        {
            // Filters on a non-null App and the migration status type, so other status types on
            // the same app are ignored.
            return repository.GetOrDefault(status => status.App != null && status.App.ID == appId && status.StatusType == (int)StatusTypeEnum.Migration);
        }

        /// <summary>
        /// Callback entry for the migration service. The status must belong to the same app or
        /// ValidationFailedException is thrown. Any StatusValue other than Successful is recorded
        /// as Failed, with the reported message appended to the localized failure text.
        /// </summary>
        public void MigrationCompleted(Guid appId, bool migrationCausedChanges, AppStatus appStatus)
        {
            if (appStatus.App == null || appStatus.App.ID != appId)
            {
                throw new ValidationFailedException("");
            }

            _workScope.Work((IModelRepository<App> appRepository, IModelRepository<AppStatus> appStatusRepository, IPrivileges privileges) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    AppMigrationException exception = null;
                    if (appStatus.StatusValue != (int)AppStatusMigration.Successful)
                    {
                        exception = new AppMigrationException($"{QRS.repository_core_resource_support_app_migrator_failure}: {appStatus.StatusMessage}");
                        HandleFailedMigration(appId, exception.Message);
                    }
                    else
                    {
                        HandleSuccessfulMigration(appId);
                    }

                    // When the migration reports no changes, the app is loaded and saved back
                    // unchanged through the repository.
                    if (!migrationCausedChanges)
                    {
                        var app = appRepository.Get(appId);
                        appRepository.Update(app);
                    }

                    // Passing null completes the waiting MigrateApp normally, while an
                    // AppMigrationException makes its Wait throw. TriggerAppMigrationsAsync then
                    // skips that app.
                    TrySignalWaitingTask(appId, exception);
                }
            });
        }

        /// <summary>
        /// TryRemove makes the first signal win. Later or duplicate signals for the same app,
        /// including ones with no pending migration, do nothing.
        /// </summary>
        private static void TrySignalWaitingTask(Guid appId, Exception exception)
        {
            if (_migrationTasks.TryRemove(appId, out Lazy<TaskCompletionSource<object>> tcsLazy))
            {
                if (exception != null)
                {
                    tcsLazy.Value.TrySetException(exception);
                }
                else
                {
                    tcsLazy.Value.TrySetResult(null);
                }
            }
        }

        /// <summary>
        /// The returned task is the shared completion source, not the HTTP call. A successful PUT
        /// does nothing by itself; completion arrives later through the callback URI in the request
        /// body.
        /// </summary>
        private Task MigrateAppAsync(Guid appId, TaskCompletionSource<object> taskCompletionSource)
        {
            return _workScope.WorkAsync<IUserContext>(userContext =>
            {
                var client = GetRestClient();

                client.PutAsync("migrate/" + appId + "/start", GetMigrateRequestBody(appId), () => { },
                    exception =>
                    {
                        // An empty string stands in when there is no inner exception, so the log
                        // line keeps its shape.
                        var innerExceptionMessage = exception.InnerException != null ? exception.InnerException.Message : "";
                        var message = string.Format(CultureInfo.InvariantCulture, "Exception while interrogating migration service: {0}: {1}", exception.Message, innerExceptionMessage);
                        var domainException = new AppMigrationException(exception.Message, exception);
                        _systemLog.Error(message);
                        // Failed is recorded before signalling, so the status is already Failed
                        // when the blocked MigrateApp resumes.
                        HandleFailedMigration(appId, exception.Message);
                        TrySignalWaitingTask(appId, domainException);
                    });

                return taskCompletionSource.Task;
            });
        }

        /// <summary>
        /// Builds the URL the migration service calls on completion. The host comes from local DNS
        /// resolution and the base from the default REST service URL; the path is then replaced,
        /// e.g. /qrs/app/{appId}/migrationcompleted. It is sent as a JSON object with a single
        /// CallbackURI property.
        /// </summary>
        private object GetMigrateRequestBody(Guid appId)
        {
            var hostname = _dnsHandler.FindDnsMachineForLocalhost();
            var serviceURL = URLGenerator.GetDefaultServiceURL(ServiceType.REST, hostname);
            var migrationCompletedURLBuilder = new UriBuilder(serviceURL)
            {
                Path = $"/qrs/app/{appId}/migrationcompleted"
            };

            return JObject.FromObject(new
            {
                CallbackURI = migrationCompletedURLBuilder.Uri
            });
        }

        /// <summary>
        /// Resolves the migration service's default URL on the local host on each call. The client
        /// factory itself is created only on first use.
        /// </summary>
        private IBaseRESTClient GetRestClient()
        {
            var hostname = _dnsHandler.FindDnsMachineForLocalhost();
            var qrsMigrationServiceURL = URLGenerator.GetDefaultServiceURL(ServiceType.AppMigrationServiceREST, hostname);

            return _restClientFactory.Value.Create(qrsMigrationServiceURL);
        }

        private void HandleSuccessfulMigration(Guid appId)
        {
            _workScope.Work((IModelRepository<AppStatus> appStatusRepository, IPrivileges privileges) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    SetMigrationAppStatus(new List<Guid> { appId }, appStatusRepository, AppStatusMigration.Successful, "App successfully migrated");
                }
            });
        }

        private void HandleFailedMigration(Guid appId, string message)
        {
            _workScope.Work((IModelRepository<AppStatus> repository, IPrivileges privileges) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    SetMigrationAppStatus(new List<Guid> { appId }, repository, AppStatusMigration.Failed, message);
                }
            });
        }

        /// <summary>
        /// Public entry that wraps the batch overload in its own work scope with elevated
        /// privileges, for a single app.
        /// </summary>
        public void SetMigrationAppStatus(Guid appId, AppStatusMigration statusValue, string statusMessage)
        {
            _workScope.Work((IModelRepository<AppStatus> repository, IPrivileges privileges) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    SetMigrationAppStatus(new List<Guid> { appId }, repository, statusValue, statusMessage);
                }
            });
        }

        /// <summary>
        /// Loads all existing migration statuses for the given IDs in one query and keys them by
        /// app ID. ToDictionary requires at most one migration row per app and throws on a
        /// duplicate.
        /// </summary>
        private static void SetMigrationAppStatus(List<Guid> appIds, IModelRepository<AppStatus> appStatusRepository, AppStatusMigration statusValue, string statusMessage)
        {
            var appStatuses = appStatusRepository.GetAll(
                    status => status.StatusType == (int)StatusTypeEnum.Migration && status.App != null && appIds.Contains(status.App.ID))
                .ToDictionary(status => status.App.ID, status => status);

            var newAppStatuses = new List<AppStatus>();
            var updatedAppStatuses = new List<AppStatus>();
            foreach (var appId in appIds)
            {
                AppStatus appStatus;
                if (appStatuses.TryGetValue(appId, out appStatus))
                {
                    appStatus.StatusValue = (int)statusValue;
                    appStatus.StatusMessage = statusMessage;
                    updatedAppStatuses.Add(appStatus);
                }
                else
                {
                    // The new row references a new App that carries only its ID. Identify is
                    // called before the batch add.
                    appStatus = new AppStatus
                    {
                        App = new App { ID = appId },
                        StatusType = StatusTypeEnum.Migration,
                        StatusValue = (int)statusValue,
                        StatusMessage = statusMessage
                    };
                    appStatus.Identify();
                    newAppStatuses.Add(appStatus);
                }
            }
            // Each batch call is skipped when its list is empty, so an empty ID list costs only
            // the lookup query.
            if (newAppStatuses.Any())
                appStatusRepository.AddMany(newAppStatuses);
            if (updatedAppStatuses.Any())
                appStatusRepository.UpdateMany(updatedAppStatuses);
        }

        /// <summary>
        /// Called from the chain's error handler. It rewrites StatusValue to 0 for migration rows
        /// whose value is 3 or 4, using a single property change instead of loading and saving each
        /// entity.
        /// </summary>
        public void SetPendingAndOngoingMigrationsToUnknown()
        {
            _workScope.Work((IPrivileges privileges, IModelRepository<AppStatus> appStatusRepository) =>
            {
                // Runs in a separate transaction, so the reset is committed apart from the
                // surrounding work scope's transaction.
                _transactionUtility.RunInSeparateTransaction(() =>
                {
                    using (privileges.DisableSecurity())
                    {
                        var affectedMigrationAppStatuses = appStatusRepository.GetAll(x => x.StatusType == (int)StatusTypeEnum.Migration && (x.StatusValue == 3 || x.StatusValue == 4));
                        var propertyChangeList = new List<PropertyChange> { new PropertyChange(typeof(AppStatus).GetProperty("StatusValue"), 0) };
                        appStatusRepository.UpdateMany(affectedMigrationAppStatuses, propertyChangeList);
                    }
                });
            });
        }
    }
}
