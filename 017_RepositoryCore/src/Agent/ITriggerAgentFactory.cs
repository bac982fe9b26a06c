/*
 * Builds entity cleaning agents from a day threshold and type names, and in-memory cleaning agents
 * from a minute threshold, each driven by a trigger.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common.Triggers;

namespace Repository.Core.Agent
{
    public interface ITriggerAgentFactory
    {
        ITriggerAgent CreateEntityCleaningAgent(double hardDeleteDays, IEnumerable<string> typesToClean, ITrigger trigger);
        ITriggerAgent CreateInMemoryCleaningAgent(double inMemoryKeepMinutes, ITrigger trigger);
    }
}
