namespace Repository.Core.Monitoring
{
    /// <summary>
    /// Interface defining the keymethods that calculates how many database rows exists for a certain entity
    /// </summary>
    public interface IEntityCounter
    {
        /// <summary>
        /// Register this entity timer on the manager for execution
        /// </summary>
        void Start();
        
        /// <summary>
        /// Counterpart of Start. Call it to end execution of the entity timer that Start registered
        /// on the manager.
        /// </summary>
        void Stop();

        /// <summary>
        /// States if the performance counter is ready
        /// When this is false the sync process locks until counter is ready
        /// </summary>
        bool CounterReady { get; }

        /// <summary>
        /// Ensures that the counter is created or re-created
        /// </summary>
        void EnsureCounterReady();
    }
}
