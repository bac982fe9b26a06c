namespace Repository.Core.Agent.Actions
{
    /// <summary>
    /// A cleaning action a trigger agent runs (entities past their hard delete age, old in-memory
    /// selections).
    /// </summary>
    public interface ITriggerAgentCleaningAction : ITriggerAgentActionProvider
    {
    }
}
