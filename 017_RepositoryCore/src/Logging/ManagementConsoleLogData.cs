using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;

namespace Repository.Core.Logging
{
    /// <summary>
    /// The Management Console log data, with a single Browser column.
    /// </summary>
    public class ManagementConsoleLogData : LogData
    {
        #region Log data properties

        private const string BROWSER = "Browser";

        private static readonly string[] _columns = { BROWSER };

        #endregion

        /// <summary>
        /// Default constructor for backwards compatibilty purpose. Prefer use
        /// the constructor with <see cref="ICallContext"/>
        /// </summary>
        public ManagementConsoleLogData() : base(columns: _columns)
        {
        }

        /// <summary>
        /// callContext must not be null. The browser value is stored as it is given and may be
        /// null.
        /// </summary>
        public ManagementConsoleLogData(string browser, ICallContext callContext) : base(callContext.ProxySession, _columns)
        {
            this[BROWSER] = browser;
        }
    }
}
