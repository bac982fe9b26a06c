/*
 * Declares the rules engine's system log: debug and info take a message, while warn and error can
 * also take an exception.
 */
using System;
using Garvovex.Sense.Logging;

namespace Repository.Core.Logging.RulesEngine
{
    public interface IRulesEngineSystemLogger
    {
        void Debug(string message);
        void Info(string message);
        void Warn(string message);
        void Warn(string message, Exception ex);
        void Error(string message);
        void Error(string message, Exception ex);
    }
}
