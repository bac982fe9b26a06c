using System;

namespace Repository.Core.Monitoring
{
    /// <summary>
    /// Counts are addressed by model type, so the type passed in must be one that
    /// CreatePerformanceCounters mapped. Increment and decrement step by one unless told otherwise,
    /// while SetCount takes a long and overwrites the value outright.
    /// </summary>
    internal interface IEntityPerformanceCounterPool
    {

        /// <summary>
        /// Create/map performance counters for the resources available in the current DB
        /// </summary>
        void CreatePerformanceCounters();
        
        /// <summary>
        /// Remove all performance counters
        /// </summary>
        void RemovePerformanceCounters();
        
        /// <summary>
        /// Increment the resource count value in the performance counter
        /// </summary>
        /// <param name="modelType">The model type to identify the resource to increment</param>
        /// <param name="incrementBy">The amount to increment by</param>
        void IncrementCount(Type modelType, int incrementBy = 1);
        
        /// <summary>
        /// Decrement the resource count value in the performance counter
        /// </summary>
        /// <param name="modelType">The model type to identify the resource to decrement</param>
        /// <param name="decrementBy">The amount to decrement by</param>
        void DecrementCount(Type modelType, int decrementBy = 1);
        
        /// <summary>
        /// Set the resource count in the performance counter
        /// </summary>
        /// <param name="modelType">The model type to identify the resource</param>
        /// <param name="value">The value to set</param>
        void SetCount(Type modelType, long value);

    }
}
