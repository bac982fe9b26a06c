/*
 * Event data carrying one service state, fixed at construction and exposed read-only.
 */
using System;
using Repository.Domain.Model;

namespace Repository.Core.Engine
{
    public class EngineStateMonitorEventArgs : EventArgs
    {
        public ServiceStateEnum State { get; }

        public EngineStateMonitorEventArgs(ServiceStateEnum state)
        {
            State = state;
        }
    }
}
