/*
 * Declares a single call that initiates background work.
 */
namespace Repository.Core.BackgroundWork
{
    public interface IBackgroundWorkInitiator
    {
        void Initiate();
    }
}
