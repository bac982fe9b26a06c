using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;

namespace Repository.Core.Logging
{
    /// <summary>
    /// Plain session-only log data, used for several facilities in the mapping.
    /// </summary>
    public class QrsLogData : LogData
    {
        /// <summary>
        /// callContext must not be null; its ProxySession is read here.
        /// </summary>
        public QrsLogData(ICallContext callContext)
            : base(callContext.ProxySession)
        {
        }

        /// <summary>
        /// Default constructor for backwards compatibility purpose. Prefer use
        /// the constructor with <see cref="ICallContext"/>
        /// </summary>
        public QrsLogData()
            : base()
        {
        }
    }
}
