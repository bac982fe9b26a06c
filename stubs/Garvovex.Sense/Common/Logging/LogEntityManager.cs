// Stand-in for the maker's Garvovex.Sense.Common.Logging log archiving contracts: a manager per service that finds
// rolled log files, and the worker that archives them.
namespace Garvovex.Sense.Common.Logging
{
    public interface ILogEntityManager
    {
        /// <summary>Archives the rolled log files found now.</summary>
        void ScanForLogs();

        /// <summary>From now on archives each log file as it rolls.</summary>
        void StartLogListener();

        void StopLogListener();
    }

    public interface ILogEntityManagerWorker
    {
        void CopyToArchive(params string[] newRolledLogFiles);
    }
}
