/*
 * Registers trigger agents and returns an ID used to unregister, start or stop them; registration
 * starts the agent unless told otherwise.
 */
using System;

namespace Repository.Core
{
    public interface ITriggerAgentManager
    {
        Guid RegisterAgent(Agent.ITriggerAgent triggerAgent, bool startAgent = true);
        void UnregisterAgent(Guid triggerAgentId);
        void StartAgent(Guid triggerAgentId);
        void StopAgent(Guid triggerAgentId);
    }
}
