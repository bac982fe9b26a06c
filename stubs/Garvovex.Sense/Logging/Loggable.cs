// Stand-in for the maker's Garvovex.Sense.Logging.Loggable: a base class holding the log manager and the logger of
// the derived type for one facility.
namespace Garvovex.Sense.Logging
{
    public abstract class Loggable
    {
        protected Loggable(Facility facility = Facility.System, IQSLogManager logManager = null)
        {
            LogManager = logManager;
            Log = logManager?.GetLogger(facility, GetType());
        }

        public IQSLogManager LogManager { get; }

        public IQSLog Log { get; }
    }
}
