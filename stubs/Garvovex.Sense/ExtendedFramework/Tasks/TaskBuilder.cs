// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Tasks.TaskBuilder: a task that has already finished with
// the given result.
using System.Threading.Tasks;

namespace Garvovex.Sense.ExtendedFramework.Tasks
{
    public static class TaskBuilder
    {
        public static Task<T> FinishedTask<T>(T result)
        {
            return Task.FromResult(result);
        }

        public static Task FinishedTask()
        {
            return Task.FromResult(0);
        }
    }
}
