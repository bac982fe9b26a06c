/*
 * Job queue over a BlockingCollection, shared by the methods that add UserJobs and the sync
 * engine's loop that takes them.
 */
namespace Repository.Users.Wrappers
{
    using System;
    using System.Collections.Concurrent;

    public sealed class RemainingJobsQueue : IRemainingJobsQueue
    {
        private readonly BlockingCollection<UserJob> _blockingCollection;

        public RemainingJobsQueue()
        {
            _blockingCollection = new BlockingCollection<UserJob>();
        }

        public void Dispose()
        {
            _blockingCollection.Dispose();
        }

        public void Add(UserJob item)
        {
            _blockingCollection.Add(item);
        }

        /// <summary>
        /// Never blocks: yields (false, null) when the queue is empty.
        /// </summary>
        public Tuple<bool, UserJob> TryTake()
        {
            UserJob job;
            return new Tuple<bool, UserJob>(_blockingCollection.TryTake(out job), job);
        }
        /// <summary>
        /// Blocks until a job is added; after Dispose it throws ObjectDisposedException, which
        /// RunEngine treats as a controlled shutdown.
        /// </summary>
        public UserJob Take()
        {
            return _blockingCollection.Take();
        }
    }
}
