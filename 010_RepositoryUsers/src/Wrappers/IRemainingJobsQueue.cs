/*
 * Declares a disposable queue of UserJob items that supports adding, taking and trying to take.
 */
using Garvovex.Sense.Logging;

namespace Repository.Users.Wrappers
{
    public interface IRemainingJobsQueue : System.IDisposable
    {
        void Add(UserJob item);
        System.Tuple<bool, UserJob> TryTake();
        UserJob Take();
    }

}
