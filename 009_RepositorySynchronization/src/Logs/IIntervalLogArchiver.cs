/*
 * Contract for a log archive scan that repeats at a given interval.
 */
namespace Repository.Synchronization.Logs
{
    using System;

    public interface IIntervalLogArchiver
    {
        void Start(TimeSpan interval);

        void Stop();
    }
}
