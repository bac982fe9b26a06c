/*
 * Builds trigger agents by composing injected delegates. The cleaning action is created first from
 * its settings, then passed with the trigger to the agent delegate. Entity cleaning takes a day
 * count and a list of types; in-memory cleaning takes a minute count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Triggers;
using Repository.Core.Agent.Actions;

namespace Repository.Core.Agent
{
	public class TriggerAgentFactory : ITriggerAgentFactory
	{
		private readonly Func<ITrigger, ITriggerAgentActionProvider, ITriggerAgent> _triggerAgentProvider;
		private readonly Func<double, IList<string>, ITriggerAgentCleaningAction> _entityCleaningActionProvider;
		private readonly Func<double, ITriggerAgentCleaningAction> _inMemoryCleaningActionProvider;

		public TriggerAgentFactory(Func<ITrigger, ITriggerAgentActionProvider, ITriggerAgent> triggerAgentProvider, Func<double, IList<string>, ITriggerAgentCleaningAction> entityCleaningActionProvider, Func<double, ITriggerAgentCleaningAction> inMemoryCleaningActionProvider)
		{
			_triggerAgentProvider = triggerAgentProvider;
			_entityCleaningActionProvider = entityCleaningActionProvider;
			_inMemoryCleaningActionProvider = inMemoryCleaningActionProvider;
		}

		public ITriggerAgent CreateEntityCleaningAgent(double hardDeleteDays, IEnumerable<string> typesToClean, ITrigger trigger)
		{
			// typesToClean is enumerated here once by ToList, so a deferred sequence is fixed at
			// creation time; a null sequence throws ArgumentNullException.
			return _triggerAgentProvider(trigger, _entityCleaningActionProvider(hardDeleteDays, typesToClean.ToList()));
		}

		public ITriggerAgent CreateInMemoryCleaningAgent(double inMemoryKeepMinutes, ITrigger trigger)
		{
			return _triggerAgentProvider(trigger, _inMemoryCleaningActionProvider(inMemoryKeepMinutes));
		}
	}

}
