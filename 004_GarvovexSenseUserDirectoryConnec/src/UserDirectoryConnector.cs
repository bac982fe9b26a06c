using System.Collections.Generic;

namespace Garvovex.Sense.UserDirectoryConnector
{
    /// <summary>
    /// The numeric order does not follow severity (Error sits below Warn and Info), so compare
    /// values by name, not by size.
    /// </summary>
    public enum LogType
    {
        Debug,
        Error,
        Warn,
        Info,

        // Other names callers use for the same four types
        DEBUG = Debug,
        ERROR = Error,
        Warning = Warn,
        INFO = Info
    }

    public delegate void Logger(LogType type, string message);

    public interface IUserDirectoryConnector
    {
        /// <summary>
        /// Called with no arguments, usersToFilterOn is an empty array, not null.
        /// </summary>
        IList<UdcEntity> SyncUsers(params string[] usersToFilterOn);
        IEnumerable<UdcSetting> GetConfiguration(); // A list of datamodel definitions for libUDC to present them in the Portal

        // True if this is properly configured and deems itself operational (able to serve requests). Might become false later - if UD is for example down
        bool IsOperational { get; }

        // Id/name of this particular UDC instance - determined by the user/admin who setup up this UDC instance
        string UserDirectoryName { get; }

        // Anytime UDP Portal calls this method it communicates freshly loaded cached fields from the settings shown in the Portal
        // The response is true for OK and false for not OK
        bool Setup(Logger logger);

        /// <summary>
        /// The human readable name of User Directory type that this connector communicates with. Usually a fixed string.
        /// This name can be localized according to the current locale.
        /// </summary>
        string UserDirectoryTypeLocalizedName { get; }

        /// <summary>
        /// Declared here instead of by extending IDisposable, so a using block works only if the
        /// implementation also implements IDisposable.
        /// </summary>
        void Dispose();
    }
}
