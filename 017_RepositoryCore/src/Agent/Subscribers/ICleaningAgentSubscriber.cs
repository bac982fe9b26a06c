/*
 * Declares Start and Stop for the component that manages cleaning agents.
 */
namespace Repository.Core.Agent.Subscribers
{
    public interface ICleaningAgentSubscriber
    {
        void Start();
        void Stop();
    }
}
