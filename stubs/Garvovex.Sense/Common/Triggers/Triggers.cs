// Stand-in for the maker's Garvovex.Sense.Common.Triggers: actions run by a timer, either every interval
// (IntervalTrigger), once a delay after being tripped (DelayedTrigger) or at once when tripped (AsyncTrigger), until
// disabled, cancelled or disposed.
using System;
using System.Collections.Generic;
using System.Threading;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.Common.Triggers
{
    public interface ITrigger : IDisposable
    {
        bool Enabled { get; set; }

        bool RegisterAction(Action action);

        bool UnregisterAction(Action action);
    }

    public interface IExplicitTrigger : ITrigger
    {
        /// <summary>Runs the registered actions (after the trigger's delay).</summary>
        void Trig();
    }

    public interface IIntervalTrigger : ITrigger
    {
        TimeSpan Interval { get; set; }
    }

    /// <summary>The registered actions and the timer that runs them, one run at a time.</summary>
    public abstract class TimerTrigger : ITrigger
    {
        private readonly List<Action> _actions = new List<Action>();
        private readonly CancellationToken _cancellationToken;
        private readonly IQSLog _log;
        private readonly object _runLock = new object();
        private bool _enabled = true;
        private bool _disposed;

        protected TimerTrigger(CancellationToken cancellationToken, IQSLogManager logManager)
        {
            _cancellationToken = cancellationToken;
            _log = logManager?.GetLogger(Facility.System, GetType());
            Timer = new Timer(_ => Run());
            _cancellationToken.Register(() => Enabled = false);
        }

        protected Timer Timer { get; }

        public bool Enabled
        {
            get { return _enabled && !_disposed && !_cancellationToken.IsCancellationRequested; }
            set
            {
                _enabled = value;
                Schedule();
            }
        }

        public bool RegisterAction(Action action)
        {
            lock (_actions)
            {
                _actions.Add(action);
            }
            return true;
        }

        public bool UnregisterAction(Action action)
        {
            lock (_actions)
            {
                return _actions.Remove(action);
            }
        }

        /// <summary>Whether a run due while the previous one is still going is dropped (else it waits).</summary>
        protected virtual bool SkipWhenBusy => true;

        /// <summary>Sets the timer as the trigger's state asks (or stops it).</summary>
        protected abstract void Schedule();

        protected void Stop()
        {
            if (!_disposed) Timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void Run()
        {
            if (!Enabled) return;
            if (SkipWhenBusy)
            {
                if (!Monitor.TryEnter(_runLock)) return;
            }
            else
            {
                Monitor.Enter(_runLock);
            }
            try
            {
                Action[] actions;
                lock (_actions)
                {
                    actions = _actions.ToArray();
                }
                foreach (var action in actions)
                {
                    if (!Enabled) return;
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        _log?.Error("Trigger action failed", ex);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_runLock);
            }
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            Timer.Dispose();
        }
    }

    /// <summary>Runs its actions every Interval while enabled (enabled from the start; a zero interval never runs).</summary>
    public class IntervalTrigger : TimerTrigger, IIntervalTrigger
    {
        private TimeSpan _interval;

        public IntervalTrigger(CancellationToken cancellationToken, IQSLogManager logManager)
            : this(cancellationToken, TimeSpan.Zero, logManager)
        {
        }

        public IntervalTrigger(CancellationToken cancellationToken, TimeSpan interval, IQSLogManager logManager)
            : base(cancellationToken, logManager)
        {
            Interval = interval;
        }

        public TimeSpan Interval
        {
            get { return _interval; }
            set
            {
                _interval = value;
                Schedule();
            }
        }

        protected override void Schedule()
        {
            if (Enabled && _interval > TimeSpan.Zero)
                Timer.Change(_interval, _interval);
            else
                Stop();
        }
    }

    /// <summary>Runs its actions once, Delay after Trig; trips while a run is pending fold into that run.</summary>
    public class DelayedTrigger : TimerTrigger, IExplicitTrigger
    {
        private readonly TimeSpan _delay;
        private int _pending;

        public DelayedTrigger(CancellationToken cancellationToken, TimeSpan delay, Action action)
            : this(cancellationToken, delay, (IQSLogManager)null)
        {
            RegisterAction(action);
        }

        protected DelayedTrigger(CancellationToken cancellationToken, TimeSpan delay, IQSLogManager logManager)
            : base(cancellationToken, logManager)
        {
            _delay = delay;
            RegisterAction(() => Interlocked.Exchange(ref _pending, 0));
        }

        protected override bool SkipWhenBusy => false;

        public void Trig()
        {
            if (Enabled && Interlocked.Exchange(ref _pending, 1) == 0)
                Timer.Change(_delay < TimeSpan.Zero ? TimeSpan.Zero : _delay, Timeout.InfiniteTimeSpan);
        }

        protected override void Schedule()
        {
            if (!Enabled)
            {
                Interlocked.Exchange(ref _pending, 0);
                Stop();
            }
        }
    }

    /// <summary>Runs its actions on the thread pool as soon as it is tripped; trips during a run bring one more run.</summary>
    public class AsyncTrigger : DelayedTrigger
    {
        public AsyncTrigger(CancellationToken cancellationToken, IQSLogManager logManager)
            : base(cancellationToken, TimeSpan.Zero, logManager)
        {
        }
    }
}
