using System;
using System.Collections.Generic;

namespace Repository.Core.Monitoring
{
    /// <summary>
    /// Provides performance info from the host Windows server.
    /// </summary>
    public interface IPerformanceInfo : IDisposable
    {
        /// <summary>
        /// Gets a readonly enumerable of performance counter names.
        /// </summary>
        IEnumerable<string> CounterNames { get; }

        /// <summary>
        /// Initializes the metrics being used.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Gets the value of the given performance counter.
        /// </summary>
        long GetValue(string counterName);
    }
}
