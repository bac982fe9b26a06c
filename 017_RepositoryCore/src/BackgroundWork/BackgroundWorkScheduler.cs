/*
 * Runs queued background work with bounded concurrency. Schedule first reserves the item, then
 * either starts a prioritized item at once on the thread pool or adds it to a blocking queue. A
 * long-running runner task takes queued items, waits on a semaphore sized by
 * BackgroundWorkCountLimit and starts each item on the thread pool, releasing the semaphore when
 * it ends. After each run, DoWork re-queues unfinished work or releases its reservation. Stop
 * cancels the shared token and waits for the runner to exit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Status;
using Repository.Domain.Logging;

namespace Repository.Core.BackgroundWork
{
	public sealed class BackgroundWorkScheduler : IBackgroundWorkScheduler, IDisposable
	{
		/// <summary>
		/// Milliseconds the runner waits for a queued item before it checks cancellation again.
		/// </summary>
		private const int WORK_TAKE_TIMEOUT = 5000;
		private const int BACKGROUND_WORK_RUNNER_SHUTDOWN_TIMEOUT = 5000;
		/// <summary>
		/// Created by the runner, so it stays null until the runner starts, and readers treat null
		/// as zero jobs running.
		/// </summary>
		private SemaphoreSlim _concurrencySemaphore;

		private readonly INodeConfig _nodeConfig;
		private readonly Garvovex.Sense.Common.Logging.ITraceLogger<TraceLogFacility> _traceLogger;
		private readonly IQSLog _log;
		private readonly CancellationTokenSource _cancellationTokenSource;
		private readonly BlockingCollection<IBackgroundWork> _backgroundWorks;
		private readonly Task _worksRunner;

		private bool _disposed;

		public BackgroundWorkScheduler(INodeConfig nodeConfig, IQSLogManager logManager, Garvovex.Sense.Common.Logging.ITraceLogger<TraceLogFacility> traceLogger)
		{
			_nodeConfig = nodeConfig;
			_traceLogger = traceLogger;
			_log = logManager.GetLogger(Facility.System, GetType());

			_cancellationTokenSource = new CancellationTokenSource();
			_backgroundWorks = new BlockingCollection<IBackgroundWork>();
			_worksRunner = Task.Factory.StartNew(BackgroundWorksRunner,
				CancellationToken.None,
				TaskCreationOptions.LongRunning,
				TaskScheduler.Default
			);
		}

		public void Schedule(IBackgroundWork work, BackgroundWorkPriority priority)
		{
			// A reserved item is already queued or running, so a second Schedule call for it is
			// logged and dropped.
			if (!work.TryReserve())
			{
				TraceLog("Failed to reserve background work. It has already been reserved.");
				return;
			}

			_cancellationTokenSource.Token.ThrowIfCancellationRequested();

			// Prioritized work skips the queue and the semaphore, so it does not count toward the
			// running-jobs limit.
			if (priority == BackgroundWorkPriority.Prioritized)
			{
				Task.Run(() => DoWork(work));
			}
			else
			{
				_backgroundWorks.Add(work, _cancellationTokenSource.Token);
			}
		}

		public BackgroundWorkInformation GetBackgroundWorkInformation()
		{
			// Running count is the limit minus free slots; for example, a limit of 4 with
			// CurrentCount 1 reports 3 running.
			return new BackgroundWorkInformation
			{
				JobsRunning = _concurrencySemaphore == null ? 0 : _nodeConfig.AppConfig.BackgroundWorkCountLimit - _concurrencySemaphore.CurrentCount,
				JobsInQueue = _backgroundWorks.Count
			};
		}

		public void Stop()
		{
			_log.Info("Stopping background work scheduler");
			this._cancellationTokenSource.Cancel();
			// Blocks until the runner loop exits and its shutdown wait ends.
			_worksRunner.GetAwaiter().GetResult();
		}

		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}

			try
			{
				this.Stop();
			}
			catch (Exception e)
			{
				_log.Error("Error occured while disposing BackgroundWorkScheduler", e);
			}

			_cancellationTokenSource.Dispose();
			_backgroundWorks.Dispose();

			_disposed = true;
		}

		private void BackgroundWorksRunner()
		{
			// A negative count would make the SemaphoreSlim constructor throw, so the runner logs
			// the value and exits without processing any queued work.
			if (_nodeConfig.AppConfig.BackgroundWorkCountLimit < 0)
			{
				_log.Error(Format.AsInvariant($"BackgroundWorkExecutorCountLimit could not be less than zero but it's {_nodeConfig.AppConfig.BackgroundWorkCountLimit}."));
				return;
			}

			using (var concurrencySemaphore = _concurrencySemaphore = new SemaphoreSlim(_nodeConfig.AppConfig.BackgroundWorkCountLimit))
			{
				// Main loop
				while (!_cancellationTokenSource.IsCancellationRequested)
				{
					try
					{
						// TryTake returns false after the timeout and throws
						// OperationCanceledException once the token is cancelled; the exception
						// lands in the catch, and the loop condition then ends the loop.
						if (!_backgroundWorks.TryTake(out IBackgroundWork work, WORK_TAKE_TIMEOUT, _cancellationTokenSource.Token))
						{
							continue;
						}

						// Blocks the runner until a slot frees up, so at most
						// BackgroundWorkCountLimit queued items run at once.
						concurrencySemaphore.Wait();

						Task.Run(() => DoWork(work, () => concurrencySemaphore.Release()));
					}
					catch (Exception e)
					{
						_log.Error(Format.AsInvariant($"An exception occured in BackgroundWork runner"), e);
					}
				}

				// Waits up to five seconds for every slot to be returned, that is, for running
				// queued items to finish, before the semaphore is disposed.
				if (!SpinWait.SpinUntil(() => concurrencySemaphore.CurrentCount >= _nodeConfig.AppConfig.BackgroundWorkCountLimit, BACKGROUND_WORK_RUNNER_SHUTDOWN_TIMEOUT))
				{
					_log.Warn("BackgroundWork runner was shutted down by timeout.");
				}
			}
		}

		private void DoWork(IBackgroundWork work, Action additionalFinalWork = null)
		{
			try
			{
				work.Execute();

				if(work is HeartbeatMonitor || work is HeartbeatUpdater || work is ServiceStatusPoller)
				{
					_log.Debug(Format.AsInvariant($"Execution of {work.Name} completed in {work.LastExecutionDuration} seconds."));
				}
				else
				{
					_log.Info(Format.AsInvariant($"Execution of {work.Name} completed in {work.LastExecutionDuration} seconds."));
				}

				TraceLog(Format.AsInvariant(
					$"Queue length: {_backgroundWorks.Count}. Background jobs running: {(_concurrencySemaphore == null ? 0 : _nodeConfig.AppConfig.BackgroundWorkCountLimit - _concurrencySemaphore.CurrentCount)}"));

				// Work that did not set IsComplete is re-queued while still reserved, so it runs
				// again later; finished work, or any work once shutdown has begun, gives up its
				// reservation so it can be scheduled again.
				if (!work.IsComplete && !_cancellationTokenSource.IsCancellationRequested)
				{
					_backgroundWorks.Add(work, _cancellationTokenSource.Token);
				}
				else
				{
					if (!work.TryRelease())
					{
						TraceLog(Format.AsInvariant($"Work {work.Name} wasn't released."));
					}
				}
			}
			catch (Exception e)
			{
				// A run that throws is not re-queued; its reservation is released so a later
				// trigger can schedule it again.
				_log.Error(Format.AsInvariant($"An exception occured during execution of {work.Name}."), e);
				work.TryRelease();
			}
			finally
			{
				// Returns the semaphore slot for queued work whatever the outcome; prioritized
				// work passes no action here.
				additionalFinalWork?.Invoke();
			}
		}

		private void TraceLog(string message)
		{
			_log.Debug(message);
			// Each trace message goes both to the debug log and to the trace logger under the
			// BackgroundWork facility.
			_traceLogger.Info(_log, TraceLogFacility.BackgroundWork, message);
		}
	}
}
