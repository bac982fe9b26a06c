// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Tasks.Utilities: runs an asynchronous piece of work
// on a disposable resource and disposes the resource when the work ends, however it ends.
using System;
using System.Threading.Tasks;

namespace Garvovex.Sense.ExtendedFramework.Tasks
{
    public static class Utilities
    {
        public static async Task Using<T>(Func<T> create, Func<T, Task> work) where T : IDisposable
        {
            using (var resource = create())
            {
                await work(resource).ConfigureAwait(false);
            }
        }

        public static async Task<TResult> Using<T, TResult>(Func<T> create, Func<T, Task<TResult>> work) where T : IDisposable
        {
            using (var resource = create())
            {
                return await work(resource).ConfigureAwait(false);
            }
        }
    }
}
