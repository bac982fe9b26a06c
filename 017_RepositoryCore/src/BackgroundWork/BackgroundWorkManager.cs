/*
 * Turns work schedules into triggers and hands due work to the scheduler. A schedule with a
 * first-execution delay gets a one-shot delayed trigger. When it fires, it schedules the work,
 * removes itself and, if an interval is also set, installs a repeating interval trigger. An
 * interval-only schedule gets its interval trigger straight away. All triggers share one
 * cancellation token and sit in a locked list, so Stop can disable them all before stopping the
 * scheduler and cancelling the token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

namespace Repository.Core.BackgroundWork
{
	public class BackgroundWorkManager : IBackgroundWorkManager, IDisposable
	{
		private readonly IBackgroundWorkScheduler _scheduler;
		private readonly IQSLogManager _logManager;
		private readonly IQSLog _log;
		private readonly WorkTriggerList _workTriggers;
		/// <summary>
		/// Shared by every trigger; cancelling it in Stop signals all of them at once.
		/// </summary>
		private readonly CancellationTokenSource _cancellationTokenSource;

		private bool _stopping;
		private bool _disposed;

		public BackgroundWorkManager(IBackgroundWorkScheduler scheduler, IQSLogManager logManager)
		{
			_scheduler = scheduler;
			_logManager = logManager;
			_log = logManager.GetLogger(Facility.System, GetType());
			_workTriggers = new WorkTriggerList();
			_cancellationTokenSource = new CancellationTokenSource();
		}

		public void Register(IBackgroundWork backgroundWork, BackgroundWorkSchedule schedule, BackgroundWorkPriority priority)
		{
			_log.Info(Format.AsInvariant($"Register background work {backgroundWork.Name}"));

			// First execution takes precedence; a schedule with neither part set registers
			// nothing, and the work never runs from this call.
			if (schedule.IsFirstExecutionSet)
			{
				AddFirstExecutionTrigger(backgroundWork, schedule, priority);
			}
			else if (schedule.IsIntervalSet)
			{
				AddIntervalExecutionTrigger(backgroundWork, schedule, priority);
			}
		}

		public void Register(BackgroundWorkDefinition backgroundWorkDefinition)
		{
			Register(backgroundWorkDefinition.Work, backgroundWorkDefinition.Schedule, backgroundWorkDefinition.Priority);
		}

		/// <summary>
		/// Bypasses triggers and hands the work to the scheduler once with the given priority.
		/// </summary>
		public void Run(IBackgroundWork work, BackgroundWorkPriority priority)
		{
			ScheduleWork(work, priority);
		}

		public BackgroundWorkInformation GetBackgroundWorkInformation()
		{
			return _scheduler.GetBackgroundWorkInformation();
		}

		public void Stop()
		{
			_stopping = true;
			_log.Info("Stopping background work manager");
			_workTriggers.DisableTriggers();
			_scheduler.Stop();
			_cancellationTokenSource.Cancel();
		}

		private void AddFirstExecutionTrigger(IBackgroundWork backgroundWork, BackgroundWorkSchedule schedule, BackgroundWorkPriority priority)
		{
			// FirstExecution is compared here and read through .Value below, so it must be
			// non-null whenever IsFirstExecutionSet is true.
			var message = schedule.FirstExecution == TimeSpan.Zero
				? Format.AsInvariant($"First execution of {backgroundWork.Name} will occur now")
				: Format.AsInvariant($"First execution of {backgroundWork.Name} will be in {schedule.FirstExecution}");
			_log.Info(message);

			var trigger = new DelayedTrigger(_cancellationTokenSource.Token, schedule.FirstExecution.Value, () => { });
			// The action removes the one-shot trigger after scheduling and then chains the
			// interval trigger, so an item with both settings first runs after the delay and then
			// repeats at the interval.
			trigger.RegisterAction(
				() =>
				{
					ScheduleWork(backgroundWork, priority);
					RemoveTrigger(trigger);
					if (schedule.IsIntervalSet)
					{
						AddIntervalExecutionTrigger(backgroundWork, schedule, priority);
					}
				});

			_workTriggers.Add(trigger);
			trigger.Trig();
		}

		private void AddIntervalExecutionTrigger(IBackgroundWork backgroundWork, BackgroundWorkSchedule schedule, BackgroundWorkPriority priority)
		{
			_log.Info(Format.AsInvariant($"{backgroundWork.Name} will execute with an interval of {schedule.Interval}"));

			var trigger = new IntervalTrigger(_cancellationTokenSource.Token, schedule.Interval, _logManager);
			trigger.RegisterAction(
				() =>
				{
					// Unscheduled is checked on each tick, so after Unschedule the next tick drops
					// the trigger instead of running the work.
					if (backgroundWork.Unscheduled)
					{
						RemoveTrigger(trigger);
					}
					else
					{
						ScheduleWork(backgroundWork, priority);
					}
				});

			_workTriggers.Add(trigger);
		}

		private void ScheduleWork(IBackgroundWork work, BackgroundWorkPriority priority)
		{
			_scheduler.Schedule(work, priority);
		}

		private void RemoveTrigger(IntervalTrigger trigger)
		{
			// The interval trigger is switched off before it leaves the list and is disposed.
			trigger.Enabled = false;
			_workTriggers.Remove(trigger);
			trigger.Dispose();
		}

		private void RemoveTrigger(DelayedTrigger trigger)
		{
			_workTriggers.Remove(trigger);
			trigger.Dispose();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			// Dispose runs Stop first if it has not run yet, so triggers and the scheduler are
			// shut down before the token source and triggers are disposed.
			if (!_stopping)
			{
				Stop();
			}

			if (disposing)
			{
				_cancellationTokenSource.Dispose();
				_workTriggers.Dispose();

				_disposed = true;
				_stopping = false;
			}
		}

		/// <summary>
		/// One lock guards the list because trigger actions add and remove entries while Stop and
		/// Dispose iterate over it.
		/// </summary>
		private sealed class WorkTriggerList : IDisposable
		{
			private readonly object _lock = new object();
			private readonly List<ITrigger> _workTriggers = new List<ITrigger>();

			public void Add(ITrigger trigger)
			{
				lock (_lock)
				{
					_workTriggers.Add(trigger);
				}
			}

			public void Remove(ITrigger trigger)
			{
				lock (_lock)
				{
					_workTriggers.Remove(trigger);
				}
			}

			public void DisableTriggers()
			{
				lock (_lock)
				{
					_workTriggers.ForEach(trigger => trigger.Enabled = false);
				}
			}

			public void Dispose()
			{
				lock (_lock)
				{
					_workTriggers.ForEach(
						trigger =>
						{
							// Only triggers that implement IDisposable are disposed; others are
							// left as they are.
							if (trigger is IDisposable disposable)
							{
								disposable.Dispose();
							}
						});
				}
			}
		}
	}
}
