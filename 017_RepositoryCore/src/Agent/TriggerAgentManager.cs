/*
 * Keeps a registry of trigger agents keyed by freshly generated Guids and tracks which of them are
 * started. RegisterAgent adds an agent and starts it unless told not to; UnregisterAgent stops it
 * before removing it. The started list is guarded by a lock, while the registry is a concurrent
 * dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using Garvovex.Sense.Logging;

namespace Repository.Core.Agent
{
	public class TriggerAgentManager : Loggable, ITriggerAgentManager
	{
		private readonly object _startedAgentLock = new object();

		private readonly ConcurrentDictionary<Guid, ITriggerAgent> _registeredAgents;
		private readonly List<Guid> _startedAgents;

		public TriggerAgentManager(IQSLogManager logManager) : base(Facility.Repository, logManager)
		{
			_registeredAgents = new ConcurrentDictionary<Guid, ITriggerAgent>();
			_startedAgents = new List<Guid>();
		}

		public Guid RegisterAgent(ITriggerAgent triggerAgent, bool startAgent = true)
		{
			var guid = Guid.NewGuid();
			try
			{
				if (!_registeredAgents.TryAdd(guid, triggerAgent))
				{
					// If TryAdd fails the caller gets Guid.Empty, and because guid is reassigned,
					// the finally block logs the empty id rather than the generated one.
					return guid = Guid.Empty;
				}
				if (startAgent)
				{
					StartAgent(guid);
				}
				return guid;
			}
			finally
			{
				Log.Debug(string.Format(CultureInfo.InvariantCulture, "TriggerAgent with Id {0} registered", guid));
			}
		}

		public void UnregisterAgent(Guid triggerAgentId)
		{
			StopAgent(triggerAgentId);
			ITriggerAgent agent;
			if (_registeredAgents.TryRemove(triggerAgentId, out agent))
			{
				Log.Debug(string.Format(CultureInfo.InvariantCulture, "TriggerAgent with Id {0} unregistered", triggerAgentId));
			}
		}

		public void StartAgent(Guid triggerAgentId)
		{
			ITriggerAgent triggerAgent;
			lock (_startedAgentLock)
			{
				// Already started ids return early; an id that is not registered also returns
				// silently, so starting it does nothing.
				if (_startedAgents.Contains(triggerAgentId))
				{
					return;
				}
			}

			if (!_registeredAgents.TryGetValue(triggerAgentId, out triggerAgent))
			{
				return;
			}

			lock (_startedAgentLock)
			{
				triggerAgent.Start();
				_startedAgents.Add(triggerAgentId);
			}
			Log.Debug(string.Format(CultureInfo.InvariantCulture, "TriggerAgent with Id {0} started", triggerAgentId));
		}

		public void StopAgent(Guid triggerAgentId)
		{
			ITriggerAgent triggerAgent;
			if (!_registeredAgents.TryGetValue(triggerAgentId, out triggerAgent))
			{
				return;
			}
			// Stop is called even when the id is not in the started list, for example after
			// RegisterAgent with startAgent false.
			triggerAgent.Stop();
			lock (_startedAgentLock)
			{
				if (_startedAgents.Contains(triggerAgentId))
				{
					_startedAgents.Remove(triggerAgentId);
				}
			}
			Log.Debug(string.Format(CultureInfo.InvariantCulture, "TriggerAgent with Id {0} stopped", triggerAgentId));
		}
	}

}
