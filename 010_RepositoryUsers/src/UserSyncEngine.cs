namespace Repository.Users
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Threading;

    using Garvovex.Sense.Common.Communication.REST.Server;
    using Garvovex.Sense.Common.Ioc;
    using Garvovex.Sense.Common.Ioc.Attributes;
    using Garvovex.Sense.Common.Security;
    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework.Extensions;
    using Garvovex.Sense.Logging;

    using Repository.Domain.Model;
    using Repository.Core.Users;
    using Repository.Core.Security;
    using Repository.Users.Factories;
    using Repository.Users.Support;
    using Repository.Users.Wrappers;

    /// <summary>
    /// The engine, which managed syncing users,
    /// that is, fetched data from user directory connectors,
    /// persisting these data, and ultimately send
    /// these data so it can garvovex sense can push them to
    /// apps
    /// </summary>
    [IoCSingleton]
    public sealed class UserSyncEngine : IUserSyncEngine, IUserHandler
    {
        /// <summary>
        /// Resolved once for the whole type, so the logger gets the engine's own type as its
        /// source.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly IUserDirectorySettingTools _settingTools;
        private readonly IQSLog _userSyncLog;
        private readonly IUserDirectoryFactory _udFactory;
        private readonly IUserDirectoryConnectorFactory _udcFactory;
        private readonly Func<ThreadStart, IThreadWrapper> _threadWrapperProvider;
        private readonly IWorkScope _workScope;
        private readonly DisposeLock _disposeLock;
        private readonly IRemainingJobsQueue _remainingJobsQueue;

        private IThreadWrapper _threadWrapper;

        /// <summary>
        /// Create the user sync engine
        /// </summary>
        /// <param name="logManager"></param>
        /// <param name="udcFactory"></param>
        /// <param name="udFactory"></param>
        /// <param name="settingTools"></param>
        /// <param name="threadWrapperProvider"></param>
        /// <param name="workScope"></param>
        /// <param name="remainingJobsQueue"></param>
        public UserSyncEngine(IQSLogManager logManager,
                              IUserDirectoryConnectorFactory udcFactory,
                              IUserDirectoryFactory udFactory,
                              IUserDirectorySettingTools settingTools,
                              Func<ThreadStart, IThreadWrapper> threadWrapperProvider,
                              IWorkScope workScope,
                              IRemainingJobsQueue remainingJobsQueue)
        {
            // Every dependency is checked up front, so a wiring gap fails at construction and not
            // later on the worker thread.
            if (logManager == null)
            {
                throw new ArgumentNullException(nameof(logManager));
            }
            if (udcFactory == null)
            {
                throw new ArgumentNullException(nameof(udcFactory));
            }
            if (udFactory == null)
            {
                throw new ArgumentNullException(nameof(udFactory));
            }
            if (settingTools == null)
            {
                throw new ArgumentNullException(nameof(settingTools));
            }
            if (threadWrapperProvider == null)
            {
                throw new ArgumentNullException(nameof(threadWrapperProvider));
            }
            if (workScope == null)
            {
                throw new ArgumentNullException(nameof(workScope));
            }
            if(remainingJobsQueue == null)
            {
                throw new ArgumentNullException(nameof(remainingJobsQueue));
            }
            _udcFactory = udcFactory;
            _udFactory = udFactory;
            _settingTools = settingTools;
            _threadWrapperProvider = threadWrapperProvider;
            _workScope = workScope;
            _disposeLock = new DisposeLock();
            _remainingJobsQueue = remainingJobsQueue;
            _userSyncLog = logManager.GetLogger(Facility.Repository, _declaringType);
        }

        /// <summary>
        /// Stop the engine, if not done
        /// </summary>
        public void Dispose()
        {
            // The dispose flag is only read here, so a second call also reaches the queue's
            // dispose.
            if (_disposeLock.Disposed)
            {
                return;
            }

            // Disposing the queue makes a blocked Take throw ObjectDisposedException, which
            // RunEngine treats as a controlled shutdown.
            _remainingJobsQueue.SafeDispose();
        }

        /// <summary>
        /// Start the engine, and awaits new jobs
        /// If a job is present, execute the job
        /// by importing user data.
        /// 
        /// There's only two way we break out of this loop,
        /// which means that the process of synchronising
        /// user directories has aborted. This can be
        /// achieved either by calling Stop, or
        /// apart from that because the engine shuts down.
        ///
        /// Processing continues on a dedicated thread.
        /// </summary>
        public void Start()
        {
            // The field is cleared only when the worker thread exits, so a second Start while the
            // old thread is still unwinding is refused.
            if (_threadWrapper != null)
            {
                _userSyncLog.Warn("User sync engine is already started, or is shutting down");
                return;
            }

            _userSyncLog.Info("Starting user sync engine...");
            _threadWrapper = _threadWrapperProvider(() =>
            {
                try
                {
                    _userSyncLog.Info("User sync engine has started");
                    RunEngine();
                    _userSyncLog.Info("User sync engine gently shut down");
                }
                catch (ThreadAbortException)
                {
                    _userSyncLog.Info("User sync engine has stopped");
                }
                catch (Exception exception)
                {
                    _userSyncLog.Error("User sync engine error; abruptly shut down", exception);
                }
                finally
                {
                    // Clearing the handle lets Start be called again once this thread has
                    // finished.
                    _threadWrapper = null;
                }
            });
            _threadWrapper.Start();
        }


        /// <summary>
        /// Stop the engine, 
        /// then return
        /// </summary>
        public void Stop()
        {
            _userSyncLog.Info("Stopping user sync engine...");
            // Null when the engine was never started or has already finished, in which case Stop
            // does nothing.
            _threadWrapper?.Abort();
        }

        /// <summary>
        /// A user directory factory is a provider for 
        /// all user directories (their repository updated in
        /// the last sync), however the factory also offers
        /// an automatic management and detection of UDCs
        /// which allows us to check which UDCs exists,
        /// which are possible to create, which are configured and
        /// all meta information as well
        /// </summary>
        /// <returns>A user directory factory, which always, at any given time,
        /// offers a list of all available user directories</returns>
        public IUserDirectoryFactory GetUserDirectoryFactory()
        {
            return _udFactory;
        }

        /// <summary>
        /// Add a job so we will update changes in all specified user directories
        /// This is done a separate thread, and this call is not blocking.
        /// </summary>
        /// <param name="userDirectoryIds">The list of user directory repository identifiers</param>
        public void SyncUserDirectories(params Guid[] userDirectoryIds)
        {
            _remainingJobsQueue.Add(UserJob.ImportAll(userDirectoryIds));
        }

        /// <summary>
        /// Add a job so we will update changes in for one value of user directory connector, e.g.,
        /// the name "Active Directory". Note, that this should
        /// be the value of its attribute "name" within  the dll
        /// item: Comment \ Garvovex \ Ticket \ Version.
        /// 
        /// The job is done on a separate thread, and this call is not blocking.
        /// </summary>
        /// <param name="udcName"></param>
        /// <param name="usersToFilterOn"></param>
        public void SyncUserDirectory(string udcName, params string[] usersToFilterOn)
        {
            _remainingJobsQueue.Add(UserJob.ImportSome(udcName, usersToFilterOn));
        }

        /// <summary>
        /// This will remove a user directory and all of its users
        /// in the repository, and it will also send changes over to garvovex sense
        /// (after having deleted these user entities)
        /// 
        /// The job is done on a separate thread, and this call is not blocking.
        /// </summary>
        /// <param name="callContext"></param>
        /// <param name="userDirectoryId"></param>
        public void DeleteUserDirectoryAndUsers(ICallContext callContext, Guid userDirectoryId)
        {
            _remainingJobsQueue.Add(UserJob.DeleteJob(userDirectoryId, callContext));
        }

        /// <summary>
        /// Get all user directory names
        /// </summary>
        /// <returns>all user directory names configured</returns>
        public IDictionary<string, Tuple<Type, IList<Garvovex.Sense.UserDirectoryConnector.UdcSetting>, Garvovex.Sense.UserDirectoryConnector.IUserDirectoryConnector>> GetDataPerUdcType()
        {
            return _udcFactory.GetDataPerUdcType();
        }

        /// <summary>
        /// Make a new check to find
        /// which user directory connector we have
        /// </summary>
        public void RefreshUserDirectoryConnectorTypes()
        {
            _udcFactory.RefreshTypes();
        }

        /// <summary>
        /// Convert a list of UDC settings (third party type) to Garvovex type
        /// </summary>
        /// <param name="settings">list of third party settings</param>
        /// <returns>a list of Garvovex type settings</returns>
        public IList<UserDirectorySettings> ConvertSettingsFromExternal(IList<Garvovex.Sense.UserDirectoryConnector.UdcSetting> settings)
        {
            return _settingTools.CreateSettingsFromExternal(settings);
        }

        /// <summary>
        /// Keep working through jobs, until we break out,
        /// either due to abort, or something else has gone
        /// hideously wrong
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength")]
        private void RunEngine()
        {
            // Connector types and directories are loaded before the first batch, because planning
            // matches jobs against them.
            _udcFactory.RefreshTypes();
            _udFactory.ReloadUserDirectories();
            var jobs = new List<UserJob>();
            try
            {
                while (true)
                {
                    {
                        // Drains everything queued so far, so requests that pile up during a long
                        // job are planned together as one batch.
                        var takeJob = _remainingJobsQueue.TryTake();
                        while (takeJob.Item1)
                        {
                            jobs.Add(takeJob.Item2);
                            takeJob = _remainingJobsQueue.TryTake();
                        }
                    }

                    var minimizeAndCorrectJobsWasSuccessful = false;
                    // Planning is tried up to three times. On the third failure the whole batch is
                    // logged and dropped, and those jobs are never run.
                    var allRetries = 3;
                    while (allRetries > 0)
                    {
                        try
                        {
                            jobs = MinimizeAndCorrectJobs(jobs);
                        }
                        catch (ThreadAbortException)
                        {
                            _userSyncLog.Warn("User sync engine failed to minimize and correct jobs since the engine was stopped");
                            // An abort leaves the loop without marking success; the abort is
                            // raised again after the catch and ends the engine.
                            break;
                        }
                        catch (Exception exception)
                        {
                            // The attempt number counts from one: with allRetries at 3 it logs 1,
                            // at 1 it logs 3.
                            _userSyncLog.Warn(String.Format(CultureInfo.InvariantCulture, "User sync engine failed to minimize and correct jobs, attempt: {0}.", (3 - allRetries) + 1), exception);
                            allRetries--;
                            continue;
                        }
                        minimizeAndCorrectJobsWasSuccessful = true;
                        break;
                    }

                    if (!minimizeAndCorrectJobsWasSuccessful)
                    {
                        _userSyncLog.Error("User sync engine failed to minimize and correct jobs, giving up.");
                    }
                    else
                    {
                        foreach (var job in jobs)
                        {
                            if (job.Type == SyncJobType.Delete)
                            {
                                //Delete user directory and users associated. UdcIds are a where clause to get the right user directories and users. 
                                UserSyncEngineWork<IUserDeleteWorker>(deleteUsers => deleteUsers.Work(job.UdcIds.ToArray()), job.GetOperationText(), job.CallContext);
                            }
                            else
                            {
                                UserSyncEngineWork<ISyncUsersWorker>(syncUsers =>
                                {
                                    if (job.Type == SyncJobType.Import)
                                    {
                                        //Import userdirectories that is specified in UdcIds. 
                                        syncUsers.Work(job.UdcIds.ToArray());
                                        return;
                                    }
                                    //Import a single user directory and only users which are specified in UserIds.
                                    {
                                        // A single-directory import carries exactly one directory
                                        // id, added during planning from its connector name.
                                        syncUsers.Work(job.UdcIds.First(), job.UserIds.ToArray());
                                    }
                                }, job.GetOperationText(), job.CallContext);
                            }
                        }
                        // finished on this batch, so take a new one
                    }

                    // The batch is cleared whether it ran or was dropped, and then the loop blocks
                    // until at least one new job arrives.
                    jobs.Clear();
                    // hang in there, until there is a job
                    jobs.Add(_remainingJobsQueue.Take());
                }
            }
            catch (ObjectDisposedException exception)
            {
                _userSyncLog.Debug("Controlled shutdown of user sync engine", exception);
                // We expect to see this exception thrown when we shutdown the user sync engine
            }
        }

        /// <summary>
        /// We can execute one job per user directory connector.
        /// We minimize the amount of jobs to be executed and remove jobs that
        /// would import user directories that we do not have.
        /// </summary>
        /// <param name="incomingJobs"></param>
        /// <returns></returns>
        private List<UserJob> MinimizeAndCorrectJobs(List<UserJob> incomingJobs)
        {
            // Guarded so the job list is not joined into a string when debug logging is off.
            if (_userSyncLog.IsDebugEnabled)
            {
                _userSyncLog.DebugFormat("Incoming jobs: {0}", string.Join(", ", incomingJobs));
            }

            // Deletes are matched against all directories, while imports are matched only against
            // the valid ones.
            var deleteQuery = _udFactory.GetAllUserDirectories();
            var syncQuery = _udFactory.GetValidUserDirectories();

            // Keys ignore case, as job names are upper-cased. ToDictionary throws on two valid
            // directories with the same name, which counts as a failed planning attempt.
            var foundUserDirectories = syncQuery.ToDictionary(udc => udc.Value.UserDirectoryName, udc => udc.Key, StringComparer.OrdinalIgnoreCase);

            UserJob syncJob = null;
            UserJob deleteJob = null;
            var singleSyncJobs = new Dictionary<Guid, UserJob>();
            foreach (var incomingJob in incomingJobs)
            {
                var type = incomingJob.Type;
                if (type == SyncJobType.ImportSingle)
                {
                    // Jobs naming an unknown or invalid directory are dropped silently.
                    if (!foundUserDirectories.ContainsKey(incomingJob.UdcName))
                    {
                        continue;
                    }

                    var udcIdOfName = foundUserDirectories[incomingJob.UdcName];
                    if (incomingJob.UdcIds.Count == 0)
                    {
                        incomingJob.UdcIds.Add(udcIdOfName);
                    }

                    // Named-user imports for the same directory are merged into one job.
                    if (singleSyncJobs.ContainsKey(udcIdOfName))
                    {
                        singleSyncJobs[udcIdOfName].Merge(incomingJob);
                    }
                    else
                    {
                        singleSyncJobs[udcIdOfName] = incomingJob;
                    }
                    continue;
                }

                var query = (type == SyncJobType.Delete ? deleteQuery : syncQuery).Keys;
                // An empty id set means all matching directories; otherwise only ids that still
                // exist are kept.
                if (incomingJob.UdcIds.Count == 0)
                {
                    incomingJob.UdcIds.UnionWith(query);
                }
                else
                {
                    incomingJob.UdcIds.IntersectWith(query);
                    if (!incomingJob.UdcIds.Any()) // no user directories found. Continue because there's no job to save.
                    {
                        continue;
                    }
                }

                // Full imports are gathered in the variable deleteJob and deletes in syncJob; the
                // names are swapped, but the pairing is the same in both places.
                var currentJob = type == SyncJobType.Import ? deleteJob : syncJob;
                if (currentJob == null)
                {
                    currentJob = incomingJob;
                }
                else
                {
                    currentJob.Merge(incomingJob);
                }

                // A full import or delete of a directory covers any pending named-user import for
                // it, so those are dropped.
                foreach (var id in incomingJob.UdcIds)
                {
                    singleSyncJobs.Remove(id);
                }
                if (incomingJob.Type == SyncJobType.Import)
                {
                    deleteJob = currentJob;
                }
                else
                {
                    syncJob = currentJob;
                }
            }

            // Order of execution: named-user imports first, then full imports, then deletes.
            var optimizedJobs = singleSyncJobs.Values.ToList();
            if (deleteJob != null)
            {
                if (syncJob != null)
                {
                    // A directory that is to be deleted is not imported in the same batch. For
                    // example, imports {A,B} and delete {B} run as an import of {A} and a delete
                    // of {B}.
                    deleteJob.UdcIds.ExceptWith(syncJob.UdcIds);
                }
                if (deleteJob.UdcIds.Any())
                {
                    optimizedJobs.Add(deleteJob);
                }
            }
            if (syncJob != null && syncJob.UdcIds.Any())
            {
                optimizedJobs.Add(syncJob);
            }

            if (_userSyncLog.IsDebugEnabled)
            {
                _userSyncLog.DebugFormat("Compressed jobs list: {0}", string.Join(", ", optimizedJobs));
            }

            return optimizedJobs;
        }

        /// <summary>
        /// Perform some work related to user import
        /// </summary>
        /// <param name="workAction">To work with a syncworker
        /// within someone elses scope. The scope is disposed
        /// immediately after the work is done</param>
        /// <param name="operationToLog">What are you doing? Will be logged 
        /// before and after</param>
        /// <param name="callContext">Pass in context, which is used when removing
        /// users since this needs to inform garvovex sense</param>
        private void UserSyncEngineWork<T>(Action<T> workAction,
                                                              string operationToLog,
                                                              ICallContext callContext = null)
            where T : IUserSyncEngineWorker
        {
            try
            {
                // Without a caller context the work runs with elevated rights; with a context it
                // runs under that caller's scope.
                if (callContext == null)
                {
                    _workScope.Work((T worker, IPrivileges privileges) =>
                                        {
                                            using (privileges.ElevatePrivileges())
                                            {
                                                InvokeAndLogWork(workAction, operationToLog, worker);
                                            }
                                        });
                }
                else
                {
                    _workScope.Work((T worker, IPrivileges privileges) => InvokeAndLogWork(workAction, operationToLog, worker), callContext);

                }
            }
            catch (Exception exception)
            {
                // Failures are logged per job, so one failed job does not stop the rest of the
                // batch or the engine.
                _userSyncLog.Error(operationToLog + " was not successful", exception);
            }
        }

        /// <summary>
        /// Invokes the workAction given and logs start and end messages.
        /// </summary>
        /// <param name="workAction">Work to invoke and log</param>
        /// <param name="operationToLog">What is being done. This will be logged.</param>
        /// <param name="worker">Work argument for workAction</param>
        private void InvokeAndLogWork<T>(Action<T> workAction, string operationToLog, T worker)
            where T : IUserSyncEngineWorker
        {
            // Finished is logged only when the work returns without throwing.
            _userSyncLog.InfoFormat("Started {0}", operationToLog);
            workAction(worker);
            _userSyncLog.InfoFormat("Finished {0}", operationToLog);
        }
    }
}
