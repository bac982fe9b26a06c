// Stand-in for the maker's Garvovex.Sense.Common.Timers.IOneShotTimer/OneShotTimer: runs an action once after a
// delay on a pool thread, unless the token is cancelled first.
using System;
using System.Threading;

namespace Garvovex.Sense.Common.Timers
{
    public interface IOneShotTimer
    {
        void Timeout(Action action, TimeSpan dueTime, CancellationToken cancellationToken);
    }

    public class OneShotTimer : IOneShotTimer
    {
        private Timer _timer;

        public void Timeout(Action action, TimeSpan dueTime, CancellationToken cancellationToken)
        {
            _timer?.Dispose();
            _timer = new Timer(_ =>
            {
                _timer.Dispose();
                if (!cancellationToken.IsCancellationRequested)
                {
                    action();
                }
            }, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            cancellationToken.Register(() => _timer.Dispose());
            _timer.Change(dueTime < TimeSpan.Zero ? TimeSpan.Zero : dueTime, System.Threading.Timeout.InfiniteTimeSpan);
        }
    }
}
