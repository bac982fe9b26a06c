// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Extensions.TaskExtensions: continuation chains on tasks
// (Then on success, Catch of one exception type, Finally always) and the ends of fire-and-forget chains.
using System;
using System.Threading.Tasks;

namespace Garvovex.Sense.ExtendedFramework.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>The single exception a faulted task failed with (or its aggregate when there are several).</summary>
        private static Exception Failure(Task task)
        {
            var flattened = task.Exception.Flatten();
            return flattened.InnerExceptions.Count == 1 ? flattened.InnerExceptions[0] : flattened;
        }

        private static Task Continue(Task task, Action<Task, TaskCompletionSource<bool>> continuation)
        {
            var tcs = new TaskCompletionSource<bool>();
            task.ContinueWith(t =>
            {
                try
                {
                    continuation(t, tcs);
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            }, TaskContinuationOptions.ExecuteSynchronously);
            return tcs.Task;
        }

        /// <summary>Passes the antecedent's fault or cancellation on; true when it completed.</summary>
        private static bool PassOn<T>(Task task, TaskCompletionSource<T> tcs)
        {
            if (task.IsFaulted)
            {
                tcs.TrySetException(task.Exception.InnerExceptions);
                return false;
            }
            if (task.IsCanceled)
            {
                tcs.TrySetCanceled();
                return false;
            }
            return true;
        }

        /// <summary>Runs next when the task has completed successfully.</summary>
        public static Task Then(this Task task, Action next)
        {
            return Continue(task, (t, tcs) =>
            {
                if (!PassOn(t, tcs)) return;
                next();
                tcs.TrySetResult(true);
            });
        }

        /// <summary>Runs the asynchronous next when the task has completed successfully; the chain goes on when next's task ends.</summary>
        public static Task Then(this Task task, Func<Task> next)
        {
            return Continue(task, (t, tcs) =>
            {
                if (!PassOn(t, tcs)) return;
                next().ContinueWith(n =>
                {
                    if (PassOn(n, tcs)) tcs.TrySetResult(true);
                }, TaskContinuationOptions.ExecuteSynchronously);
            });
        }

        /// <summary>Runs next when the task has completed successfully; its value is the chain's result.</summary>
        public static Task<TResult> Then<TResult>(this Task task, Func<TResult> next)
        {
            var tcs = new TaskCompletionSource<TResult>();
            task.ContinueWith(t =>
            {
                if (!PassOn(t, tcs)) return;
                try
                {
                    tcs.TrySetResult(next());
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            }, TaskContinuationOptions.ExecuteSynchronously);
            return tcs.Task;
        }

        /// <summary>Runs next with the result when the task has completed successfully.</summary>
        public static Task Then<T>(this Task<T> task, Action<T> next)
        {
            return Continue(task, (t, tcs) =>
            {
                if (!PassOn(t, tcs)) return;
                next(((Task<T>)t).Result);
                tcs.TrySetResult(true);
            });
        }

        /// <summary>Handles a failure of type TException, which then counts as success; other failures pass on.</summary>
        public static Task Catch<TException>(this Task task, Action<TException> handler) where TException : Exception
        {
            return Continue(task, (t, tcs) =>
            {
                if (t.IsFaulted && Failure(t) is TException exception)
                {
                    handler(exception);
                    tcs.TrySetResult(true);
                    return;
                }
                if (!PassOn(t, tcs)) return;
                tcs.TrySetResult(true);
            });
        }

        /// <summary>Handles any failure, which then counts as success.</summary>
        public static Task Catch(this Task task, Action<Exception> handler)
        {
            return task.Catch<Exception>(handler);
        }

        /// <summary>Runs action whatever the outcome; the outcome passes on.</summary>
        public static Task Finally(this Task task, Action action)
        {
            return Continue(task, (t, tcs) =>
            {
                action();
                if (!PassOn(t, tcs)) return;
                tcs.TrySetResult(true);
            });
        }

        /// <summary>Runs action whatever the outcome; the outcome (with its result) passes on.</summary>
        public static Task<T> Finally<T>(this Task<T> task, Action action)
        {
            var tcs = new TaskCompletionSource<T>();
            task.ContinueWith(t =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                    return;
                }
                if (PassOn(t, tcs)) tcs.TrySetResult(t.Result);
            }, TaskContinuationOptions.ExecuteSynchronously);
            return tcs.Task;
        }

        /// <summary>Completes when the task completes, whether or not it failed.</summary>
        public static Task IgnoreException(this Task task)
        {
            return Continue(task, (t, tcs) =>
            {
                var observed = t.Exception;
                tcs.TrySetResult(true);
            });
        }

        /// <summary>Ends a chain nobody waits for: a failure that reaches here ends the process.</summary>
        public static void FailOnFaulted(this Task task)
        {
            task.ContinueWith(t => Environment.FailFast("Unhandled failure of a background task", Failure(t)),
                TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
