using Repository.Domain.Model;
using System;

namespace Repository.Core.Engine
{
    public interface IEngineStateMonitor
    {
        /// <summary>
        /// Raised when EngineState changes, between Start and Stop.
        /// </summary>
        event EventHandler<EngineStateMonitorEventArgs> StateChanged;

        /// <summary>
        /// Gets the current state of the monitored engine.
        /// </summary>
        ServiceStateEnum EngineState { get; }

        void Start();
        void Stop();
    }
}
