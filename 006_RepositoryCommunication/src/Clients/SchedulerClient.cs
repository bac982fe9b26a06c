/*
 * Sends task start and stop requests to a scheduler REST endpoint and keeps that endpoint pointed
 * at the current master scheduler node. The constructor resolves the host once and subscribes to
 * SchedulerService change events. Each change resolves the host again and swaps in a new REST
 * client only when the resulting URI differs. The client reference and its URI are shared state
 * guarded by one lock, so request methods read them through GetRestClient. StartTaskAsync and
 * StopTask return at once and log the outcome from callbacks, while StartTask blocks until a
 * callback signals and then returns the session id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Logging;
using Repository.Core.Communication;
using Repository.Core.Repository;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Model;

namespace Repository.Communication.Clients
{
    public class SchedulerClient : Loggable, ISchedulerClient
    {
        #region Fields
        private const string LOCALHOST = "localhost";
        private const string QSS = "qss";
        private const string HTTPS = "https";
        /// <summary>
        /// Guards _masterRestClientUri and _baseRestClient together, so a reader never sees a
        /// client that does not match the stored URI.
        /// </summary>
        private readonly object _restClientLock = new object();
        /// <summary>
        /// Holds the URI the current client was built for. It is null until the first resolution,
        /// so the first comparison never matches and a client is always created.
        /// </summary>
        private Uri _masterRestClientUri;
        private IBaseRESTClient _baseRestClient;
        private readonly IBaseRESTClientFactory _restClientFactory;
        private readonly ILogMaster _logMaster;
        private readonly IWorkScope _workScope;
        #endregion

        #region Constructor
        /// <summary>
        /// The work scope and client factory are assigned before the first resolution because
        /// TrySetMasterSchedulerRestClient uses both. That first resolution passes false, so a
        /// missing master at construction produces no log entries.
        /// </summary>
        public SchedulerClient(IBaseRESTClientFactory restClientFactory, IQSLogManager logManager,
                               ILogMaster logMaster, IWorkScope workScope, IChangeMonitor changeMonitor)
            : base(logManager: logManager)
        {
            _restClientFactory = restClientFactory;
            _logMaster = logMaster;
            _workScope = workScope;
            _masterRestClientUri = null;

            TrySetMasterSchedulerRestClient(false);

            var changedTypes = new List<Type> { typeof(SchedulerService) };
            // From here on, every SchedulerService change triggers a new resolution, so a new or
            // moved master node is picked up without restarting.
            changeMonitor.RegisterEntityChangedEventHandler(changedTypes, SchedulerServiceChanged);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns whichever client is current at the moment of the call. A caller keeps using that
        /// instance even if a change event replaces it afterwards.
        /// </summary>
        private IBaseRESTClient GetRestClient()
        {
            lock (_restClientLock)
            {
                return _baseRestClient;
            }
        }

        private void SchedulerServiceChanged(object sender, EntityChangedEventArgs e)
        {
            // Ignores events for other entity types, because the handler list could deliver more
            // than SchedulerService.
            if (e.ChangeInfo.EntityType != typeof(SchedulerService)) return;
            TrySetMasterSchedulerRestClient();
        }

        private void TrySetMasterSchedulerRestClient(bool log = true)
        {
            SchedulerService nodeWithSchedulerService;
            try
            {
                // SingleOrDefault throws if more than one master or master-and-slave scheduler
                // exists, and that case then falls back to localhost through the catch below. The
                // result is copied before it leaves the work scope.
                nodeWithSchedulerService = _workScope.Work<ISecurityAwareRepository, SchedulerService>(repo =>
                    repo.GetAllWithoutSecurity<SchedulerService>(service => service.Settings.SchedulerServiceType == SchedulerServiceTypeEnum.Master ||
                        service.Settings.SchedulerServiceType == SchedulerServiceTypeEnum.MasterAndSlave, false).SingleOrDefault().GetCopy());
            }
            catch(Exception e)
            {
                if (log)
                    Log.Warn("Unable to find a master scheduler for SchedulerClient. Defaulting to localhost", e);

                nodeWithSchedulerService = null;
            }

            // The scheduler is always reached over HTTPS on port 5050 under the "qss" path. Only
            // the host varies: the master or master-and-slave node, or localhost when none is found
            // or the lookup throws.
            var uriBuilder = new UriBuilder(HTTPS, (nodeWithSchedulerService != null ?
                nodeWithSchedulerService.ServerNodeConfiguration.HostName : LOCALHOST), 5050, QSS);

            lock (_restClientLock)
            {
                if (uriBuilder.Uri == _masterRestClientUri)
                    return;

                _masterRestClientUri = uriBuilder.Uri;
                _baseRestClient = _restClientFactory.Create(_masterRestClientUri, default(GarvovexSenseService), null);
            }

            // Logging happens after the lock is released, so a slow log write does not block
            // GetRestClient callers.
            if (log)
                Log.Info(string.Format(CultureInfo.InvariantCulture, "MasterSchedulerRestClient set to communicate with host {0}",
                                        nodeWithSchedulerService != null ?
                                        nodeWithSchedulerService.ServerNodeConfiguration.HostName : LOCALHOST));
        }

        /// <summary>
        /// Puts the exception's full text between dashed lines after a newline, so it stands apart
        /// inside the longer log message.
        /// </summary>
        private static string GetExceptionText(Exception exception)
        {
            return String.Format(CultureInfo.CurrentCulture, "\n-----\n{0}\n-----", exception);
        }
        #endregion

        #region ISchedulerClient Member
        /// <summary>
        /// Fire-and-forget start: the method returns before the scheduler answers, and the outcome
        /// only shows up in the logs written by the callbacks.
        /// </summary>
        public void StartTaskAsync(Guid taskId, string userInfo, IUserContext userContext)
        {
            string uri = "task/" + taskId + "/start";
            // userInfo is appended as given, so a value such as "abc" yields
            // task/{id}/start?userinfo=abc. A null or empty value adds no query string.
            if (!string.IsNullOrEmpty(userInfo))
                uri += "?userinfo=" + userInfo;

            GetRestClient().PostAsync<string>(uri, "foo",
                                              systemAction: result =>
                                              {
                                                  // On success, an audit activity entry is written
                                                  // with status 0 and the TaskSingleExec use case.
                                                  _logMaster.AddAuditActivityLogging(LogManager, GetType(), "INTERNAL", "System",
                                                             "Not available", "0", "0", "0", taskId.ToString(), null,
                                                             "SchedulerClient", "/qrs/" + uri, UseCase.TaskSingleExec, 0,
                                                             "Success", String.Format(CultureInfo.InvariantCulture,
                                                             "SchedulerClient: Asynchronous task with id '{0}' posted to Scheduler",
                                                                                      taskId));
                                              },
                                              systemErrorAction: ex =>
                                              {
                                                  // On failure, the exception is recorded in the
                                                  // service log with status -1, and nothing is
                                                  // rethrown to the caller.
                                                  _logMaster.AddServiceLogging(LogManager, GetType(), QSLogLevel.Trace, "INTERNAL", "System", "Not available",
                                                    "0", "0", "0", taskId.ToString(), null, "SchedulerClient", "/qrs/" + uri,
                                                    UseCase.TaskSingleExec, -1, GetExceptionText(ex), String.Format(CultureInfo.InvariantCulture,
                                                    "Trailing task exception in SchedulerClient.StartTask('{0}'): '{1}'",
                                                                 taskId, GetExceptionText(ex)));
                                                  // The lambda form defers building the message string
                                                  // until the logger actually emits a debug entry.
                                                  Log.Debug(() => { return string.Format(CultureInfo.InvariantCulture, "Trailing task exception in SchedulerClient.StartTask({0}): {1}", taskId, GetExceptionText(ex)); });
                                              },
                                              userContext: userContext);
        }

        /// <summary>
        /// Synchronous start that blocks the calling thread until the scheduler replies or the
        /// request fails. It returns the execution session id, or Guid.Empty on failure.
        /// </summary>
        public Guid StartTask(Guid taskId, string userInfo, IUserContext userContext)
        {
            // Stays Guid.Empty unless the success callback assigns it, so Guid.Empty is the
            // failure result.
            Guid executeSessionId = Guid.Empty;
            string uri = "task/" + taskId + "/start/synchronous";
            if (!string.IsNullOrEmpty(userInfo))
                uri += "?userinfo=" + userInfo;

            using (var mre = new ManualResetEvent(false))
            {
                // The client is captured in a local so the same instance that sent the request
                // also deserializes the reply, even if a change event swaps the shared client
                // meanwhile.
                var restClient = GetRestClient();
                restClient.PostAsync<string>(uri, "foo",
                                             systemAction: result =>
                                             {
                                                 // The response body is deserialized as a Guid. If
                                                 // deserialization throws, mre.Set below is not
                                                 // reached on this path.
                                                 executeSessionId = (Guid)restClient.Deserialize(result, typeof(Guid));
                                                 // The event is signalled before the audit entry is
                                                 // written, so the caller can resume while the
                                                 // logging is still in progress.
                                                 mre.Set();
                                                 _logMaster.AddAuditActivityLogging(LogManager, GetType(), "INTERNAL", "System",
                                                            "Not available", "0", "0", "0", taskId.ToString(), null,
                                                            "SchedulerClient", "/qrs/" + uri, UseCase.TaskSingleExec, 0,
                                                            "Success", String.Format(CultureInfo.InvariantCulture,
                                                             "SchedulerClient: Synchronous task with id '{0}' posted to Scheduler",
                                                                                     taskId));
                                             },
                                             systemErrorAction: ex =>
                                             {
                                                 _logMaster.AddServiceLogging(LogManager, GetType(), QSLogLevel.Trace, "INTERNAL",
                                                     "System", "Not available", "0", "0", "0", taskId.ToString(), null,
                                                     "SchedulerClient", "/qrs/" + uri, UseCase.TaskSingleExec, 500, GetExceptionText(ex),
                                                     String.Format(CultureInfo.InvariantCulture, "SchedulerClient: Trailing task exception in SchedulerClient.StartTask('{0}'): '{1}'",
                                                                                     taskId, GetExceptionText(ex)));
                                                 Log.Debug(() => { return string.Format(CultureInfo.InvariantCulture, "Trailing task exception in SchedulerClient.StartTask('{0}'): '{1}'", taskId, GetExceptionText(ex)); });
                                                 // Signals on failure too, so the waiting caller is
                                                 // released and gets Guid.Empty.
                                                 mre.Set();
                                             },
                                             userContext: userContext);

                // Waits with no timeout; the thread stays blocked until one of the two callbacks
                // calls Set.
                mre.WaitOne();
            }
            // Read after WaitOne, so any value written by the success callback is already in
            // place.
            return executeSessionId;
        }

        /// <summary>
        /// Posts an empty body to the stop route and returns without waiting; success and failure
        /// are only visible in the logs.
        /// </summary>
        public void StopTask(Guid taskId, string userInfo, IUserContext userContext)
        {
            string uri = "task/" + taskId + "/stop";
            if (!string.IsNullOrEmpty(userInfo))
                uri += "?userinfo=" + userInfo;

            GetRestClient().PostAsync<string>(uri, "",
                                              systemAction: result =>
                                              {
                                                  // The audit entry for a stop passes null where the
                                                  // start methods pass "INTERNAL" and "System".
                                                  _logMaster.AddAuditActivityLogging(LogManager, GetType(),
                                                             null, null,
                                                             "Not available", "0", "0", "0", taskId.ToString(), null,
                                                             "SchedulerClient", "/qrs/" + uri, UseCase.TaskStop, 0,
                                                             "Success", String.Format(CultureInfo.InvariantCulture,
                                                             "SchedulerClient: Running Task with id '{0}' will be stopped",
                                                                                       taskId));

                                              },
                                              systemErrorAction: ex =>
                                              {
                                                  // Failures are logged with status 500 and the
                                                  // TaskStop use case, and nothing is rethrown.
                                                  _logMaster.AddServiceLogging(LogManager, GetType(), QSLogLevel.Trace, "INTERNAL",
                                                    "System", "Not available", "0", "0", "0", taskId.ToString(), null,
                                                    "SchedulerClient", "/qrs/" + uri, UseCase.TaskStop, 500, GetExceptionText(ex),
                                                    String.Format(CultureInfo.InvariantCulture, "SchedulerClient: Trailing task exception in SchedulerClient.StartTask('{0}'): '{1}'",
                                                                taskId, GetExceptionText(ex)));
                                                  Log.Debug(() => { return string.Format(CultureInfo.InvariantCulture, "Trailing task exception in SchedulerClient.StopTask('{0}'): '{1}'", taskId, GetExceptionText(ex)); });
                                              },
                                              userContext: userContext);
        }
        #endregion
    }
}
