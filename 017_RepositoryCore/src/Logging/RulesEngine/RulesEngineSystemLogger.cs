using System;
using Garvovex.Sense.Logging;

namespace Repository.Core.Logging.RulesEngine
{
    /// <summary>
    /// RulesEngineSystemLogger writes to the Repository logs and can be used for general logging.
    /// </summary>
    internal class RulesEngineSystemLogger : IRulesEngineSystemLogger
    {
        private readonly IQSLog _log;

        public RulesEngineSystemLogger(IQSLog log)
        {
            _log = log;
        }

        /// <summary>
        /// Writes a debug level log.
        /// </summary>
        /// <param name="message">The message to be logged.</param>
        public void Debug(string message)
        {
            _log.Debug(message);
        }

        /// <summary>
        /// Writes an info level log.
        /// </summary>
        /// <param name="message">The message to be logged.</param>
        public void Info(string message)
        {
            _log.Info(message);
        }

        /// <summary>
        /// Writes a warn level log.
        /// </summary>
        /// <param name="message">The message to be logged.</param>
        public void Warn(string message)
        {
            _log.Warn(message);
        }

        /// <summary>
        /// Passes the exception to the wrapped logger.
        /// </summary>
        public void Warn(string message, Exception ex)
        {
            _log.Warn(message, ex);
        }

        /// <summary>
        /// Writes a error level log.
        /// </summary>
        /// <param name="message">The message to be logged.</param>
        public void Error(string message)
        {
            _log.Error(message);
        }

        public void Error(string message, Exception ex)
        {
            _log.Error(message, ex);
        }
    }
}
