/*
 * Declares an agent that can be started, stopped and asked whether it is running.
 */
using Garvovex.Sense.Logging;

namespace Repository.Core.Agent
{
    public interface ITriggerAgent
    {
        bool IsRunning { get; }
        void Start();
        void Stop();
    }
}
