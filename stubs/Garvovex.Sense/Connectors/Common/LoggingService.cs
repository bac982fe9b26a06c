// Stand-in for the maker's connector SDK logging service (Garvovex.Connectors.Common.LoggingService):
// hands out the connector's log4net logger.
using log4net;

namespace Garvovex.Connectors.Common
{
    public static class LoggingService
    {
        public static ILog GetLog()
        {
            return LogManager.GetLogger(typeof(LoggingService));
        }
    }
}
