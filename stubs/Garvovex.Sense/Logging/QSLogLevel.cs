// Stand-in for the maker's Garvovex.Sense.Logging.QSLogLevel: the log levels, with the other spellings the
// code uses for the same level.
namespace Garvovex.Sense.Logging
{
    public enum QSLogLevel
    {
        Off = 0,
        Fatal = 1,
        Error = 2,
        ERROR = Error,
        Warning = 3,
        Warn = Warning,
        WARN = Warning,
        Info = 4,
        Information = Info,
        Notice = Info,
        Audit = 5,
        Debug = 6,
        Trace = 7
    }
}
