/*
 * Runs cloud sync jobs for streams one at a time on a background task. StartSyncStream ignores a
 * stream already queued or running, records a Queued status, then either starts the loop in
 * Execute or appends the request to a FIFO queue. Execute calls the sync worker for the current
 * job, then, under the same lock, either takes the next queued item or clears _runningJob and
 * exits, so only one loop works through jobs at any time. StopSync cancels the shared token source
 * and empties the queue; after that, Execute skips the worker call for any job it still holds.
 */
using Garvovex.Sense.Common.Ioc.Attributes;
using Garvovex.Sense.Logging;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Repository.Core.Cloud
{
    [IoCSingleton]
    public sealed class CloudSyncManager : ICloudSyncManager, IDisposable
    {
        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly ICloudSyncWorker _cloudSyncWorker;
        private readonly IQSLog _logger;
        /// <summary>
        /// A sync request keyed by stream id; StartSyncStream always passes null for Item.
        /// </summary>
        private class QueueItem
        {
            public enum QueueItemType
            {
                Stream
            }
            public Guid Id { get; }
            public QueueItemType Type { get; }
            public object Item { get; }

            public QueueItem(Guid id, QueueItemType type, object item)
            {
                Id = id;
                Type = type;
                Item = item;
            }
        }

        /// <summary>
        /// The job the background loop is handling; non-null means a loop task is active, so new
        /// requests go to _jobQueue instead of starting another task.
        /// </summary>
        private QueueItem _runningJob;
        /// <summary>
        /// Created on demand by StartSyncStream and set to null by StopSync; Execute treats a null
        /// source the same as a cancelled one.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private readonly QueueItemEqualityComparer<QueueItem> _queueItemEqualityComparer = new QueueItemEqualityComparer<QueueItem>();
        /// <summary>
        /// Guards _jobQueue, the handoff of _runningJob between jobs and the token source.
        /// </summary>
        private readonly object _lockObject = new object();
        private readonly Queue<QueueItem> _jobQueue = new Queue<QueueItem>();

        public CloudSyncManager(ISecurityWorkScope securityWorkScope, Func<ICloudSyncWorker> cloudSyncWorkerProvider, IQSLogManager logManager)
        {
            _securityWorkScope = securityWorkScope;
            // The provider is called once here, so this singleton reuses that single worker for
            // every job.
            _cloudSyncWorker = cloudSyncWorkerProvider();
            _logger = logManager.GetLogger(Facility.TriggerManager, GetType());
        }

        public bool StartSyncStream(Guid streamId)
        {
            lock (_lockObject)
            {
                if (_cancellationTokenSource == null)
                {
                    // Recreated on the first request after construction or after StopSync, so a
                    // later sync can run again.
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                var item = new QueueItem(streamId, QueueItem.QueueItemType.Stream, null);

                // If streamId is in queue or running, we are done
                if (_jobQueue.Contains(item, _queueItemEqualityComparer) || (_runningJob != null && _runningJob.Id == streamId))
                {
                    _logger.Debug($"StreamID='{streamId}' already queued for Cloud sync");
                    return false;
                }

                // The status is written before the job is queued or started; if writing fails,
                // nothing is queued and the caller gets false. The repository work runs while the
                // lock is held.
                if (!UpdateSyncStatus(item, SyncStreamStatusEnum.Queued))
                {
                    // If sync status update failed, we won't run the job
                    return false;
                }

                // The running loop dequeues this item once its current job finishes.
                if (_runningJob != null)
                {
                    _jobQueue.Enqueue(item);
                    _logger.Debug($"StreamID='{streamId}' is QUEUED for Cloud sync");
                    return true;
                }

                StartJob(item);
                return true;
            }
        }

        public bool StopSyncStream(Guid streamId)
        {
            throw new NotSupportedException();
        }

        public void StopSync()
        {
            lock (_lockObject)
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;
                _jobQueue.Clear();
            }
        }

        /// <summary>
        /// Must be called under _lockObject, with _runningJob null.
        /// </summary>
        private void StartJob(QueueItem queueItem)
        {
            _runningJob = queueItem;
            // No token is given, so the task always runs and clears _runningJob. Execute checks
            // for cancellation itself.
            Task.Factory.StartNew(Execute);
        }

        /// <summary>
        /// Inside an elevated scope, finds the status record for the stream and updates it, or
        /// creates one from the stream and its credentials. Missing credentials are only logged.
        /// Returns false only when an exception is thrown.
        /// </summary>
        private bool UpdateSyncStatus(QueueItem queueItem, SyncStreamStatusEnum status)
        {
            try
            {
                _securityWorkScope
                    .WorkElevated((IModelRepository<CloudStreamSyncStatus> statusRepo, IModelRepository<CloudCredentials> credentialsRepo, IModelRepository<Stream> streamRepo) =>
                    {
                        var stream = streamRepo.GetOrDefault(queueItem.Id);
                        var cloudCredentials = credentialsRepo.GetOrDefault(cred => cred.Stream.ID == queueItem.Id);
                        if (cloudCredentials is null)
                        {
                            _logger.Error($"StreamID='{queueItem.Id}' no credentials available");
                        }
                        var cloudSyncStatus = statusRepo.GetOrDefault(s => s.Stream.ID == queueItem.Id);
                        if (cloudSyncStatus == null)
                        {
                            cloudSyncStatus = new CloudStreamSyncStatus { Stream = stream, SyncStreamStatus = status, CloudCredentials = cloudCredentials };
                            // The new record gets its identity before it is added.
                            cloudSyncStatus.Identify();
                            statusRepo.Add(cloudSyncStatus);
                        }
                        else
                        {
                            cloudSyncStatus.SyncStreamStatus = status;
                            statusRepo.Update(cloudSyncStatus);
                        }
                    });
                return true;
            }
            catch (Exception ex)
            {
                _logger.Error($"StreamID='{queueItem.Id}' failed setting Cloud sync status to '{status}', the sync job will not be run", ex);
                return false;
            }
        }

        private void Execute()
        {
            while (true)
            {
                // With no token source (after StopSync), the ?? true makes this count as
                // cancelled, so the worker is not called.
                if (_runningJob != null && !(_cancellationTokenSource?.IsCancellationRequested ?? true))
                {
                    try
                    {
                        _cloudSyncWorker.SyncStream(_runningJob.Id);
                        // Logged only when SyncStream returns without throwing.
                        _logger.Debug($"StreamID='{_runningJob.Id}' is STARTED for Cloud sync");
                    }
                    catch (Exception e)
                    {
                        // The result is ignored; the failure is logged on the next line either
                        // way.
                        UpdateSyncStatus(_runningJob, SyncStreamStatusEnum.Fail);
                        _logger.Error($"StreamID='{_runningJob.Id}' failed running Cloud sync", e);
                    }
                }

                lock (_lockObject)
                {
                    // Clearing the job and checking the queue in one lock means a concurrent
                    // StartSyncStream either enqueues before this check or sees no running job and
                    // starts a new task.
                    _runningJob = null;
                    if (_jobQueue.Count == 0)
                    {
                        break;
                    }
                    _runningJob = _jobQueue.Dequeue();
                }
            }
        }

        private class QueueItemEqualityComparer<T> :
            IEqualityComparer<T>
            where T : QueueItem
        {
            /// <summary>
            /// False when either side is null, including when both are null.
            /// </summary>
            public bool Equals(T x, T y)
            {
                return (x != null && y != null && x.Id == y.Id);
            }

            public int GetHashCode(T obj)
            {
                // Equal Ids give equal strings, so equal items hash alike, as the comparer
                // requires.
                return obj.Id.ToString().GetHashCode();
            }
        }

        public void Dispose()
        {
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
        }
    }
}
