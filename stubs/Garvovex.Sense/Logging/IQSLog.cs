// Stand-in for the maker's Garvovex.Sense.Logging.IQSLog: a logger of one facility.
using System;

namespace Garvovex.Sense.Logging
{
    public interface IQSLog
    {
        void Error(object message, Exception exception);

        void Info(object message);

        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalEnabled { get; }
        void Debug(object message);
        void Debug(ILogData logData, object message);
        void Debug(object message, Exception exception);
        void Debug(ILogData logData, object message, Exception exception);
        void DebugFormat(string format, params object[] args);
        void DebugFormat(string format, object arg0);
        void DebugFormat(string format, object arg0, object arg1);
        void DebugFormat(string format, object arg0, object arg1, object arg2);
        void DebugFormat(IFormatProvider provider, string format, params object[] args);
        void DebugFormat(ILogData logData, string format, object arg0);
        void DebugFormat(ILogData logData, string format, object arg0, object arg1);
        void DebugFormat(ILogData logData, string format, object arg0, object arg1, object arg2);
        void DebugFormat(ILogData logData, string format, params object[] args);
        void DebugFormat(ILogData logData, IFormatProvider provider, string format, params object[] args);
        void Info(ILogData logData, object message);
        void Info(object message, Exception exception);
        void Info(ILogData logData, object message, Exception exception);
        void InfoFormat(string format, params object[] args);
        void InfoFormat(string format, object arg0);
        void InfoFormat(string format, object arg0, object arg1);
        void InfoFormat(string format, object arg0, object arg1, object arg2);
        void InfoFormat(IFormatProvider provider, string format, params object[] args);
        void InfoFormat(ILogData logData, string format, object arg0);
        void InfoFormat(ILogData logData, string format, object arg0, object arg1);
        void InfoFormat(ILogData logData, string format, object arg0, object arg1, object arg2);
        void InfoFormat(ILogData logData, string format, params object[] args);
        void InfoFormat(ILogData logData, IFormatProvider provider, string format, params object[] args);
        void Warn(object message);
        void Warn(ILogData logData, object message);
        void Warn(object message, Exception exception);
        void Warn(ILogData logData, object message, Exception exception);
        void WarnFormat(string format, params object[] args);
        void WarnFormat(string format, object arg0);
        void WarnFormat(string format, object arg0, object arg1);
        void WarnFormat(string format, object arg0, object arg1, object arg2);
        void WarnFormat(IFormatProvider provider, string format, params object[] args);
        void WarnFormat(ILogData logData, string format, object arg0);
        void WarnFormat(ILogData logData, string format, object arg0, object arg1);
        void WarnFormat(ILogData logData, string format, object arg0, object arg1, object arg2);
        void WarnFormat(ILogData logData, string format, params object[] args);
        void WarnFormat(ILogData logData, IFormatProvider provider, string format, params object[] args);
        void Error(object message);
        void Error(ILogData logData, object message);
        void Error(ILogData logData, object message, Exception exception);
        void ErrorFormat(string format, params object[] args);
        void ErrorFormat(string format, object arg0);
        void ErrorFormat(string format, object arg0, object arg1);
        void ErrorFormat(string format, object arg0, object arg1, object arg2);
        void ErrorFormat(IFormatProvider provider, string format, params object[] args);
        void ErrorFormat(ILogData logData, string format, object arg0);
        void ErrorFormat(ILogData logData, string format, object arg0, object arg1);
        void ErrorFormat(ILogData logData, string format, object arg0, object arg1, object arg2);
        void ErrorFormat(ILogData logData, string format, params object[] args);
        void ErrorFormat(ILogData logData, IFormatProvider provider, string format, params object[] args);
        void Fatal(object message);
        void Fatal(ILogData logData, object message);
        void Fatal(object message, Exception exception);
        void Fatal(ILogData logData, object message, Exception exception);
        void FatalFormat(string format, params object[] args);
        void FatalFormat(string format, object arg0);
        void FatalFormat(string format, object arg0, object arg1);
        void FatalFormat(string format, object arg0, object arg1, object arg2);
        void FatalFormat(IFormatProvider provider, string format, params object[] args);
        void FatalFormat(ILogData logData, string format, object arg0);
        void FatalFormat(ILogData logData, string format, object arg0, object arg1);
        void FatalFormat(ILogData logData, string format, object arg0, object arg1, object arg2);
        void FatalFormat(ILogData logData, string format, params object[] args);
        void FatalFormat(ILogData logData, IFormatProvider provider, string format, params object[] args);
        void Debug(Func<object> message);
        void Debug(ILogData logData, Func<object> message);
        void Debug(Func<object> message, Exception exception);
        void Debug(ILogData logData, Func<object> message, Exception exception);
        void Info(Func<object> message);
        void Info(ILogData logData, Func<object> message);
        void Info(Func<object> message, Exception exception);
        void Info(ILogData logData, Func<object> message, Exception exception);
        void Warn(Func<object> message);
        void Warn(ILogData logData, Func<object> message);
        void Warn(Func<object> message, Exception exception);
        void Warn(ILogData logData, Func<object> message, Exception exception);
        void Error(Func<object> message);
        void Error(ILogData logData, Func<object> message);
        void Error(Func<object> message, Exception exception);
        void Error(ILogData logData, Func<object> message, Exception exception);
        void Fatal(Func<object> message);
        void Fatal(ILogData logData, Func<object> message);
        void Fatal(Func<object> message, Exception exception);
        void Fatal(ILogData logData, Func<object> message, Exception exception);
    }
}
