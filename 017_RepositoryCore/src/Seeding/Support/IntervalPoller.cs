/*
 * Calls a function on a timer, stage by stage. Each IntervalPollerInterval sets the wait and how
 * many timeouts to spend at that wait before moving to the next stage. Polling ends when the
 * function returns true, when the last finite stage runs out, or on Stop or Dispose, which cancel
 * the token handed to each one-shot timer.
 */
namespace Repository.Core.Seeding.Support
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using Garvovex.Sense.Common.Timers;

	public class IntervalPoller : IIntervalPoller, IDisposable
	{
		private readonly Func<bool> _intervalFunc;

		private readonly IEnumerable<IntervalPollerInterval> _intervals;

		private readonly Func<IOneShotTimer> _oneShotTimerProvider;

		private CancellationTokenSource _cancellationTokenSource;

		private int _intervalsIndex;

		private bool _isStarted;

		private int _nbrOfIntervals;

		public IntervalPoller(
			Func<IOneShotTimer> oneShotTimerProvider,
			Func<bool> intervalFunc,
			IEnumerable<IntervalPollerInterval> intervals)
		{
			this._oneShotTimerProvider = oneShotTimerProvider;
			this._intervalFunc = intervalFunc;
			this._intervals = intervals;
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		public void Start(bool startWithCallback)
		{
			if (this._isStarted)
			{
				throw new InvalidOperationException("IntervalPoller is already started");
			}

			this._isStarted = true;
			this._cancellationTokenSource = new CancellationTokenSource();

			if (startWithCallback)
			{
				this.TimeOutCallback(true);
			}
			else
			{
				this.CreateTimer();
			}
		}

		/// <summary>
		/// Stop resets neither the stage index nor the count, so a later Start resumes where
		/// polling left off.
		/// </summary>
		public void Stop()
		{
			if (!this._isStarted)
			{
				return;
			}

			this._cancellationTokenSource.Cancel();
			this._cancellationTokenSource.Dispose();
			this._cancellationTokenSource = null;
			this._isStarted = false;
		}

		private void CreateTimer(
			TimeSpan timerSpan,
			Func<IOneShotTimer> oneShotTimerProvider)
		{
			oneShotTimerProvider().Timeout(() => { this.TimeOutCallback(false); }, timerSpan, this._cancellationTokenSource.Token);
		}

		/// <summary>
		/// With stages (1s, 3) then (10s, unlimited), timeouts one to three count 1 to 3. At 3 the
		/// poller moves to the 10s stage and keeps rescheduling there until the function returns
		/// true. The initial call from Start(true) is not counted.
		/// </summary>
		private void TimeOutCallback(bool intialTimeout)
		{
			// The guard keeps the counter from overflowing past int.MaxValue.
			if (this._nbrOfIntervals != int.MaxValue && !intialTimeout)
			{
				this._nbrOfIntervals++;
			}

			var completed = this._intervalFunc();

			if (completed)
			{
				// this should only happen on default shutdown settings
				// every other setting will be covered by the codepath for int.maxvalue

				this.Stop();

				return;
			}

			if (this._intervals.ElementAt(this._intervalsIndex).NumberOfIntervals == int.MaxValue)
			{
				this.CreateTimer();

				return;
			}

			if (this._nbrOfIntervals >= this._intervals.ElementAt(this._intervalsIndex).NumberOfIntervals)
			{
				if (this._intervalsIndex >= this._intervals.Count() - 1)
				{
					this.Stop();

					return;
				}

				this._nbrOfIntervals = 0;
				this._intervalsIndex++;
			}

			this.CreateTimer();
		}

		private void CreateTimer()
		{
			this.CreateTimer(
				this._intervals.ElementAt(this._intervalsIndex).TimeBetweenIntervals,
				this._oneShotTimerProvider);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Stop();
			}
		}
	}

	/// <summary>
	/// Omitting numberOfIntervals makes the stage repeat without end.
	/// </summary>
	public class IntervalPollerInterval
	{
		public IntervalPollerInterval(
			TimeSpan timeBetweenIntervals,
			int numberOfIntervals = int.MaxValue)
		{
			this.TimeBetweenIntervals = timeBetweenIntervals;
			this.NumberOfIntervals = numberOfIntervals;
		}

		public TimeSpan TimeBetweenIntervals { get; private set; }

		public int NumberOfIntervals { get; private set; }
	}
}
