// Stand-in for the maker's connector library logger (GarvovexView.Qvx.QvxLibrary.Logging.QvxLogger):
// the log the command server writes to, set once by the program.
using log4net;

namespace GarvovexView.Qvx.QvxLibrary.Logging
{
    public static class QvxLogger
    {
        public static ILog Log { get; private set; }

        /// <summary>
        /// logCommandData: log each command in full (request line), not only its name.
        /// </summary>
        public static bool LogCommandData { get; private set; }

        public static void Configure(ILog log, string environmentFlag, bool logCommandData)
        {
            Log = log;
            LogCommandData = logCommandData;
        }
    }
}
