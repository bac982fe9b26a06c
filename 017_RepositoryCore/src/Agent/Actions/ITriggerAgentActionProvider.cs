/*
 * Declares the parameterless Execute entry point that both cleaning actions implement.
 */
namespace Repository.Core.Agent.Actions
{
    public interface ITriggerAgentActionProvider
    {
        void Execute();
    }
}
