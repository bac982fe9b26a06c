/*
 * Runs a background loop that repeatedly asks ILicenseServiceMqMessageHandler to process the
 * "AssignmentChange" and "FullSync" topics. Between passes the loop waits on one AutoResetEvent,
 * which is set by a queue notification, by a handler pass that returns true, or by Stop, and
 * otherwise times out after one minute. Start registers for notifications, creates a cancellation
 * source and launches the loop; Stop unregisters, cancels, wakes the loop and disposes the source.
 * State moves between Stopped and Started through a compare-and-swap on an int field.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Repository.Notification;

namespace Repository.Core.Licensing.LicenseServer
{
    internal class LicenseServiceMqMessageMonitor : ILicenseServiceMqMessageMonitor, IDisposable
    {
        private enum MonitorState
        {
            Stopped,
            Started
        }

        private readonly IMqMessageMonitor _mqMessageMonitor;
        private readonly Garvovex.Sense.Common.Ioc.IWorkScope _workScope;
        private readonly AutoResetEvent _event;
        private readonly DisposeLock _disposeLock;
        private readonly string[] _mqTopics;
        private readonly TimeSpan _notificationTimeout;

        /// <summary>
        /// Stored as an int so Interlocked.CompareExchange can swap it; its default 0 is Stopped.
        /// </summary>
        private int _currentState;
        private CancellationTokenSource _cancellationTokenSource;

        public LicenseServiceMqMessageMonitor(
            IMqMessageMonitor mqMessageMonitor,
            Garvovex.Sense.Common.Ioc.IWorkScope workScope)
        {
            _mqMessageMonitor = mqMessageMonitor;
            _workScope = workScope;

            _event = new AutoResetEvent(false);
            _disposeLock = new DisposeLock();
            _mqTopics = new[]
            {
                "AssignmentChange",
                "FullSync",
            };
            _notificationTimeout = TimeSpan.FromMinutes(1);
        }

        private MonitorState State => (MonitorState)_currentState;

        public void Start()
        {
            if (_disposeLock.PeekDisposed)
            {
                return;
            }

            // Only the call that wins the Stopped-to-Started swap registers the handler and starts
            // a loop, so concurrent Start calls launch one loop.
            if (!ChangeState(MonitorState.Stopped, MonitorState.Started))
            {
                return;
            }

            _mqMessageMonitor.RegisterMqMessageAddedEventHandler(OnMqMessageAdded, new MqMessageMonitor.Parameters
            {
                Target = "Repository",
                Topics = _mqTopics
            });

            _cancellationTokenSource = new CancellationTokenSource();
            var token = _cancellationTokenSource.Token;

            // ProcessMessages runs before the first Wait, so messages already queued are handled
            // at start without waiting for a notification.
            Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    ProcessMessages(token);
                    await Wait();
                }
            }, token);
        }

        public void Stop()
        {
            // Reads the state without a swap; the state returns to Stopped only at the end, after
            // the loop has been cancelled and woken.
            if (State == MonitorState.Stopped)
            {
                return;
            }

            _mqMessageMonitor.UnRegisterMqMessageAddedEventHandler(OnMqMessageAdded);

            try
            {
                _cancellationTokenSource?.Cancel();
                // Wakes a pending Wait so the loop sees the cancelled token without sitting out
                // the one-minute timeout.
                _event?.Set();
                _cancellationTokenSource.SafeDispose();
                _cancellationTokenSource = null;
            }
            catch
            {
                // ignored
            }

            ChangeState(MonitorState.Started, MonitorState.Stopped);
        }

        private bool ChangeState(MonitorState from, MonitorState to)
        {
            // A single atomic compare-and-swap. Success means this call moved the state from the
            // expected value to the target.
            return Interlocked.CompareExchange(ref _currentState, (int)to, (int)from) == (int)from;
        }

        private void OnMqMessageAdded(object sender, MqMessageAddedEventArgs e)
        {
            _event.Set();
        }

        private void ProcessMessages(CancellationToken token)
        {
            _workScope.Work<ILicenseServiceMqMessageHandler>(messageHandler =>
            {
                // Blocks on the handler's task inside the work scope. A true result sets the
                // event, so the following Wait returns at once and another pass starts.
                if (messageHandler.ProcessMessages(_mqTopics, token).Result)
                {
                    _event.Set();
                }
            });
        }

        private async Task Wait()
        {
            // Returns after a Set or after one minute, and the result is ignored. The
            // AutoResetEvent resets itself when a wait is released, so several Sets made during a
            // pass lead to one extra pass.
            await _event.WaitOneAsync(_notificationTimeout);
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_event", Justification = "Disposed using an extension method")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_cancellationTokenSource", Justification = "Disposed using an extension method")]
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls return early; when disposing, the monitor is stopped
            // before the event and the cancellation source are disposed.
            if (_disposeLock.Disposed)
            {
                return;
            }

            if (disposing)
            {
                try
                {
                    Stop();
                }
                catch
                {
                    // ignored
                }

                _event.SafeDispose();
                _cancellationTokenSource.SafeDispose();
            }
        }
    }
}
