/*
 * Runs an injected action each time a trigger fires: Start registers Execute with the trigger and
 * Stop unregisters it. Execute uses a lock-guarded IsRunning flag, so a firing that overlaps a
 * running one is logged and skipped instead of running the action twice at once. Exceptions from
 * the action are logged and the flag is cleared in finally. Dispose disposes the trigger when it
 * implements IDisposable.
 */
using System;
using System.Globalization;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.Logging;
using Repository.Core.Agent.Actions;

namespace Repository.Core.Agent
{
	public class TriggerAgent : ITriggerAgent, IDisposable
	{
		public bool IsRunning { get; private set; }
		private bool _disposed;

		private readonly object _isRunningLock = new object();
		private readonly IQSLog _log;
		private readonly ITrigger _trigger;
		private readonly ITriggerAgentActionProvider _actionProvider;

		public TriggerAgent(IQSLogManager logManager, ITrigger trigger, ITriggerAgentActionProvider actionProvider)
		{
			_log = logManager.GetLogger(Garvovex.Sense.Logging.Facility.Repository, GetType());
			_trigger = trigger;
			_actionProvider = actionProvider;
		}

		public void Start()
		{
			_trigger.RegisterAction(Execute);
		}

		public void Stop()
		{
			_trigger.UnregisterAction(Execute);
		}

		private void Execute()
		{
			lock (_isRunningLock)
			{
				if (!IsRunning)
				{
					IsRunning = true;
				}
				else
				{
					_log.Info("Could not start execution since a previous execution is ongoing");
					return;
				}
			}

			try
			{
				_actionProvider.Execute();
			}
			catch (Exception ex)
			{
				_log.Error(string.Format(CultureInfo.InvariantCulture, "Error while executing agent action: {0}", ex));
			}
			finally
			{
				// Cleared outside the lock; only the thread that set the flag gets here, so the
				// next firing can run even after the action failed.
				IsRunning = false;
			}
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
			if (disposing)
			{
				(_trigger as IDisposable)?.Dispose();
				_disposed = true;
			}
		}

	}
}
