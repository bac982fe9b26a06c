/*
 * Keeps per-entity-type performance counters in step with repository adds and deletes, but only
 * when the node runs in test mode; otherwise Start and Stop do nothing and CounterReady reports
 * true. Start subscribes to the change monitor and launches a background thread. The event handler
 * queues Add and Delete changes into a blocking queue. The thread first calls
 * CountExistingEntities, then takes queued changes one at a time and increments or decrements the
 * pool's counter for the entity type. Stop cancels the shared token and waits for the thread to
 * signal completion; Dispose calls Stop before releasing the handles.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;

namespace Repository.Core.Monitoring
{
    internal partial class EntityCounter : IEntityCounter, IDisposable
    {
        private readonly IQSLog _logger;
        private readonly INodeStaticInfo _nodeInfo;
        private readonly IWorkScope _workScope;
        private readonly IChangeMonitor _changeMonitor;
        private readonly IParallelWrapper _parallelWrapper;
        private readonly IEntityPerformanceCounterPool _performanceCounterPool;

        /// <summary>
        /// Unbounded hand-off between the event handler and the worker thread; changes raised while
        /// CountExistingEntities is still running wait here and are applied once the live loop
        /// starts.
        /// </summary>
        private readonly BlockingCollection<ChangeInfo> _entityChangeQueue;
        private CancellationTokenSource _shutdownTokenSource;
        /// <summary>
        /// Set by the worker's finally block however it exits, so Stop can wait on it.
        /// </summary>
        private readonly ManualResetEvent _shutdownCompletedEvent;
        private readonly ManualResetEvent _counterReadyEvent;

        private Thread _workerThread;
        private bool _disposed;

        public EntityCounter(IQSLogManager logManager, INodeStaticInfo nodeInfo, IWorkScope workScope,
            IChangeMonitor changeMonitor, IParallelWrapper parallelWrapper, IEntityPerformanceCounterPool performanceCounterPool)
        {
            _logger = logManager.GetLogger( Facility.Repository, GetType() );
            _nodeInfo = nodeInfo;
            _workScope = workScope;
            _changeMonitor = changeMonitor;
            _parallelWrapper = parallelWrapper;
            _performanceCounterPool = performanceCounterPool;
            _entityChangeQueue = new BlockingCollection<ChangeInfo>();
            _shutdownTokenSource = new CancellationTokenSource();
            _shutdownCompletedEvent = new ManualResetEvent(false);
            _counterReadyEvent = new ManualResetEvent(false);
        }

        public bool CounterReady
        {
            // WaitOne(0) only tests whether the ready event is signalled and never blocks.
            get { return !_nodeInfo.InTestMode || _counterReadyEvent.WaitOne(0); }
        }

        public void EnsureCounterReady()
        {
            if (!_nodeInfo.InTestMode) return;
            _counterReadyEvent.WaitOne();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool dispoing)
        {
            // Repeated Dispose calls return here, and a false argument releases nothing.
            if (_disposed || !dispoing)
                return;

            _disposed = true;
            // Stop runs first, so the worker has been cancelled and waited for before the token
            // source and events it uses are disposed.
            Stop();
            _shutdownTokenSource.Dispose();
            _shutdownCompletedEvent.Dispose();
            _counterReadyEvent.Dispose();
            _entityChangeQueue.Dispose();
        }

        public void Start()
        {
            if (_workerThread != null) return;
            if (!_nodeInfo.InTestMode) return;
            _logger.Info("Starting entity counter..");

            // A cancelled CancellationTokenSource cannot be reset, so a restart after Stop needs a
            // fresh one; the completion event is cleared so the next Stop waits for this new
            // thread.
            if (_shutdownTokenSource.IsCancellationRequested)
                _shutdownTokenSource = new CancellationTokenSource();
            _shutdownCompletedEvent.Reset();

            // Subscribing before the thread starts means no change is missed while existing
            // entities are being counted.
            _changeMonitor.RegisterEntityChangedEventHandler(null, ChangeMonitor_EntityChanged);

            _workerThread = new Thread(WorkerThread) {IsBackground = true, Name = "Entity Counter Thread"};
            _workerThread.Start();

            _logger.Info("Entity counter started");
        }

        public void Stop()
        {
            if (_workerThread == null) return;
            if (!_nodeInfo.InTestMode) return;
            _logger.Info("Stopping entity counter..");

            // Unsubscribe first so no new changes are queued after the worker is told to stop.
            _changeMonitor.UnRegisterEntityChangedEventHandler(null, ChangeMonitor_EntityChanged);

            _shutdownTokenSource.Cancel();
            // Waits at most five seconds; if the worker has not finished by then, Stop goes on
            // anyway.
            _shutdownCompletedEvent.WaitOne(TimeSpan.FromSeconds(5));
            // Clearing the thread lets a later Start create a new worker.
            _workerThread = null;

            _logger.Info("Entity counter stopped");
        }

        private void WorkerThread()
        {
            try
            {
                CountExistingEntities();
                _logger.Info("Done counting existing entities. Entering live mode..");

                while (!_shutdownTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        // Blocks until a change arrives; once the token is cancelled it throws
                        // OperationCanceledException, which is rethrown below so the outer handler
                        // ends the thread quietly.
                        var changeInfo = _entityChangeQueue.Take(_shutdownTokenSource.Token);

                        switch (changeInfo.ChangeType)
                        {
                            case ChangeType.Add:
                                _performanceCounterPool.IncrementCount(changeInfo.EntityType);
                                break;
                            case ChangeType.Delete:
                                _performanceCounterPool.DecrementCount(changeInfo.EntityType);
                                break;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (ThreadAbortException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Any other failure on a single change is logged and the loop keeps going.
                        _logger.Error("An error occurred in worker thread", ex);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Expected..
            }
            catch (ThreadAbortException)
            {
                // Expected..
            }
            catch (Exception ex)
            {
                _logger.Error("A fatal error occurred in worker thread", ex);
            }
            finally
            {
                _shutdownCompletedEvent.Set();
            }
        }

        private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
        {
            if (e.ChangeInfo.ChangeType == ChangeType.Add ||
                e.ChangeInfo.ChangeType == ChangeType.Delete)
            {
                _entityChangeQueue.Add(e.ChangeInfo);
            }
        }
    }
}
