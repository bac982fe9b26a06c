/*
 * Coordinates migration of an app through an external migration service, blocking the caller until
 * the service reports a result or a timeout hits. A migration starts only when the app's stored
 * hash differs from the system hash and none is in flight for that app. It sends a start request
 * whose body tells the service where to report back, then waits on a completion source kept in a
 * static dictionary keyed by app id. Signalling completes that source with success or failure and
 * removes the entry, and a 25-minute timer faults it if no signal arrives.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Tasks;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Resource.Support
{
    public class AppMigrator : IAppMigrator
    {
        private readonly Lazy<IBaseRESTClientFactory> _restClientFactory;
        private readonly IWorkScope _workScope;
        private readonly IDnsHandler _dnsHandler;
        private readonly IModelRepository<App> _appRepository;
        private readonly IPrivileges _privileges;
        private readonly IQSLog _systemLog;
        private readonly ILifetimeScopeEntityCache _lifetimeScopeEntityCache;

        /// <summary>
        /// Major release number from which no migration is needed, as used by MigrationNeeded.
        /// </summary>
        const int NO_MIGRATION_NEEDED_VERSION = 12;

        public AppMigrator(Lazy<IBaseRESTClientFactory> restClientFactory,
            IWorkScope workScope,
            IDnsHandler dnsHandler,
            IModelRepository<App> appRepository,
            IPrivileges privileges,
            IQSLogManager logManager,
            ILifetimeScopeEntityCache lifetimeScopeEntityCache)
        {
            _restClientFactory = restClientFactory;
            _workScope = workScope;
            _dnsHandler = dnsHandler;
            _privileges = privileges;
            _appRepository = appRepository;
            _systemLog = logManager.GetLogger(Facility.Common, GetType());
            _lifetimeScopeEntityCache = lifetimeScopeEntityCache;
        }

        /// <summary>
        /// Attempts migration of an app with the given appId.
        /// This method will block until the app has been migrated or a migration timeout occurs.
        /// </summary>
        /// <param name="appId">Id of the app to migrate.</param>
        /// <param name="systemMigrationHash">Migration hash reported by the migration service</param>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        public void MigrateApp(Guid appId, string systemMigrationHash = null)
        {
            // Without a system hash there is nothing to compare the app against, so the call fails
            // with service-unavailable before the app is loaded.
            if (string.IsNullOrWhiteSpace(systemMigrationHash))
            {
                throw new AppMigrationException(new LocalizedResource(() => QRS.repository_core_resource_support_app_migrator_failure_with_status, "System migration hash not received from migration service"), null)
                {
                    StatusCode = HttpStatusCode.ServiceUnavailable
                };
            }

            App app;
            using (_privileges.ElevatePrivileges())
            {
                // An empty id is treated as a missing app and fails validation without a
                // repository lookup.
                app = appId == Guid.Empty ? null : _appRepository.Get(appId);
                if (app == null)
                {
                    throw new ValidationFailedException(new LocalizedResource(() => QRS.repository_core_resource_appmigrateresource_app_does_not_exist, appId));
                }
            }

            var refAppId = appId;

            _lifetimeScopeEntityCache.ClearCache();
            _workScope.WorkAsync<IModelRepository<App>, IPrivileges>(async (appRepository, privileges) =>
                {
                    using (privileges.ElevatePrivileges())
                    {
                        // A second call for an app whose migration is already in flight skips this
                        // block and returns without waiting.
                        if (app.MigrationHash != systemMigrationHash
                            && !string.IsNullOrWhiteSpace(systemMigrationHash) &&
                            !_migrationTasks.ContainsKey(appId))
                        {
                            // GetOrAdd stores the lazy source, and reading Value creates the
                            // source and starts its timeout timer.
                            var taskCompletionSource = _migrationTasks.GetOrAdd(appId, GetLazyTaskCompletionSourceWithTimeout()).Value;
                            _systemLog.Debug("MigrateApp(Guid appId): TaskCompletionSource for app with id '" + appId +
                                             " obtained, calling MigrateAppAsync");
                            await MigrateAppAsync(appId, taskCompletionSource);
                        }
                        await TaskBuilder.FinishedTask();
                    }
                })
                .Catch<AppMigrationTimeoutException>(ex =>
                {
                    // On timeout the dictionary entry is removed so a later call can start a fresh
                    // migration, and the timeout is rethrown to the blocked caller.
                    TrySignalWaitingTask(refAppId, ex);
                    throw (ex);
                })
                .Wait();
        }

        /// <summary>
        /// Wrapping the source in Lazy means a candidate built by GetOrAdd but lost to a concurrent
        /// add never starts a timer; the timer starts when Value is first read and, after 25
        /// minutes, faults the source unless a result was already set.
        /// </summary>
        private static Lazy<TaskCompletionSource<object>> GetLazyTaskCompletionSourceWithTimeout()
        {
            return new Lazy<TaskCompletionSource<object>>(() =>
            {
                var taskCompletionSource = new TaskCompletionSource<object>();
                Task.Delay(TimeSpan.FromMinutes(25))
                    .Then(() =>
                        taskCompletionSource.TrySetException(new AppMigrationTimeoutException(
                            () => QRS.repository_core_repository_app_migration_timeout)));
                return taskCompletionSource;
            });
        }

        public bool MigrationNeeded(string productVersion)
        {
            // A "0" is prefixed before taking the part ahead of the first dot, so null or empty
            // gives 0: "12.1" reads as 12 and needs no migration, "11.3" reads as 11 and does, and
            // text that fails to parse counts as needing migration.
            return !(int.TryParse(("0" + productVersion).Split('.')[0], out int releaseNumber) && releaseNumber >= NO_MIGRATION_NEEDED_VERSION);
        }

        /// <summary>
        /// Static, so every instance sees the same in-flight migrations; an entry lives from the
        /// start of a migration until it is signalled.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, Lazy<TaskCompletionSource<object>>> _migrationTasks =
            new ConcurrentDictionary<Guid, Lazy<TaskCompletionSource<object>>>();

        public void MigrationCompleted(Guid appId, bool migrationCausedChanges, AppMigrationStatus appMigrationStatus)
        {
            // The status body must describe the same app as the call, otherwise the request is
            // rejected as bad.
            if (appMigrationStatus.Id != appId)
            {
                throw BackendException.BadRequest();
            }

            _workScope.Work<IModelRepository<App>, IPrivileges>((appRepository, privileges) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    // When the migration reported no changes, the app is read and written back
                    // unchanged; when it reported changes this step is skipped.
                    if (!migrationCausedChanges)
                    {
                        var app = appRepository.Get(appId);
                        appRepository.Update(app);
                    }

                    // Any status other than Successful, including Pending or Ongoing, completes
                    // the waiter with a failure carrying the service's message.
                    TrySignalWaitingTask(appId,
                        appMigrationStatus.Status != (int)AppStatusMigration.Successful
                            ? new AppMigrationException(
                                new LocalizedResource(() => QRS.repository_core_resource_support_app_migrator_failure_with_status, appMigrationStatus.Message))
                            : null);
                }
            });
        }

        private static void TrySignalWaitingTask(Guid appId, Exception exception)
        {
            // TryRemove hands the entry to only one signaller, and the Try setters do nothing if
            // the source's own timer already faulted it; an app with no entry is ignored.
            if (_migrationTasks.TryRemove(appId, out Lazy<TaskCompletionSource<object>> taskCompletion))
            {
                if (exception != null)
                {
                    taskCompletion.Value.TrySetException(exception);
                }
                else
                {
                    taskCompletion.Value.TrySetResult(null);
                }
            }
        }

        private Task MigrateAppAsync(Guid appId, TaskCompletionSource<object> taskCompletionSource)
        {
            return _workScope.WorkAsync<IUserContext>(userContext =>
            {
                var restClient = GetRestClient();
                var resource = "migrate/" + appId + "/start";
                var body = GetMigrateRequestBody(appId);
                // A successful PUT only means the start request went out, so nothing is done here;
                // the waiter is completed later by a signal for this app.
                Action onSuccess = () => { };
                Action<Exception> onFailure = exception =>
                {
                    var exceptionDetails = exception.InnerException?.Message ?? string.Empty;
                    var errorMessage = string.Format(CultureInfo.InvariantCulture,
                        "Exception while interrogating migration service: {0}: {1}",
                        exception.Message,
                        exceptionDetails);
                    // The failure is wrapped as a migration exception and signalled, which fails
                    // the waiting caller at once instead of leaving it to the timeout.
                    var exceptionToPropagate = new AppMigrationException(() => exception.Message, exception);

                    _systemLog.Error(errorMessage);
                    TrySignalWaitingTask(appId, exceptionToPropagate);
                };

                restClient.PutAsync(resource, body, onSuccess, onFailure);

                // Awaiting this source waits for the reported result or the timeout, not for the
                // PUT.
                return taskCompletionSource.Task;
            });
        }

        private object GetMigrateRequestBody(Guid appId)
        {
            // The ping URI sits on this node's repository service address and points at the
            // migration-completed route for the app.
            var builder = new UriBuilder(URLGenerator.GetDefaultServiceURL(ServiceType.Repository, _dnsHandler.FindDnsMachineForLocalhost()));
            builder.Path = "/qrs/app/" + appId + "/migrationcompleted";
            return JObject.FromObject(new
            {
                pingURI = builder.Uri
            });
        }

        private IBaseRESTClient GetRestClient()
        {
            return _restClientFactory.Value.Create(URLGenerator.GetDefaultServiceURL(ServiceType.MigrateServiceAPI, _dnsHandler.FindDnsMachineForLocalhost()));
        }
    }
}
