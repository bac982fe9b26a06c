using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;

namespace Repository.Core.Logging
{
    /// <summary>
    /// The log data for the QrsService facility, holding the application name and the proxy
    /// session.
    /// </summary>
    public class QrsApplicationLogData : ApplicationLogData
    {
        /// <summary>
        /// callContext must not be null; it is dereferenced here.
        /// </summary>
        public QrsApplicationLogData(string applicationName, ICallContext callContext)
            : base(applicationName, callContext.ProxySession)
        {
        }

        /// <summary>
        /// Default constructor for backwards compatibility when other
        /// CallContextMessage is not possible
        /// </summary>
        public QrsApplicationLogData()
            : base()
        {
        }
    }
}
