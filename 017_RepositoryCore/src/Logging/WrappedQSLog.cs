/*
 * Wraps another IQSLog so that log calls made without their own log data carry the proxy session
 * of a call context captured at construction. Every member forwards to the inner log at the same
 * level. Overloads without an ILogData build one through CreateLogData, while overloads given an
 * ILogData pass it through unchanged, so caller-supplied data never gets the session added.
 * Enabled flags are read straight from the inner log. When the context or its session is missing,
 * null log data is forwarded.
 */
using System;
using System.Globalization;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;

namespace Repository.Core.Logging
{
    /// <summary>
    /// Simple wrapper around <see cref="IQSLog"/> that needs a little extra
    /// context around the context of a thread/etc
    /// </summary>
    internal class WrappedQSLog : IQSLog
    {
        /// <summary>
        /// Every call ends up here. The wrapper adds no filtering of its own, so level checks and
        /// output are left to this inner log.
        /// </summary>
        private readonly IQSLog _log;

        /// <summary>
        /// There pieces of status contained in the context that are required
        /// for corrrect audit logging
        /// </summary>
        private readonly ICallContext _callContext;

        /// <summary>
        /// Both arguments are stored as given. A null call context is allowed and only means
        /// records carry no session data. A null log fails on the first member used.
        /// </summary>
        public WrappedQSLog(IQSLog log, ICallContext callContext)
        {
            _log = log;
            _callContext = callContext;
        }

        #region IQSLog Members

        /// <summary>
        /// Passing the inner flags through means callers that check IsInfoEnabled before building
        /// costly data see the real configured level.
        /// </summary>
        public bool IsDebugEnabled { get { return _log.IsDebugEnabled; } }
        public bool IsInfoEnabled { get { return _log.IsInfoEnabled; } }
        public bool IsWarnEnabled { get { return _log.IsWarnEnabled; } }
        public bool IsErrorEnabled { get { return _log.IsErrorEnabled; } }
        public bool IsFatalEnabled { get { return _log.IsFatalEnabled; } }

        /// <summary>
        /// A new log data object is built on every call, even when Debug is disabled, because the
        /// argument is evaluated before the inner log can check its level.
        /// </summary>
        public void Debug(object message) { _log.Debug(this.CreateLogData(), message); }
        /// <summary>
        /// Caller-supplied log data is forwarded as is. The proxy session is not merged into it, so
        /// the caller must add it if that record needs it.
        /// </summary>
        public void Debug(ILogData logData, object message) { _log.Debug(logData, message); }
        /// <summary>
        /// The exception goes alongside the built log data, so exception records also get the
        /// session when one exists.
        /// </summary>
        public void Debug(object message, Exception exception) { _log.Debug(this.CreateLogData(), message, exception); }
        public void Debug(ILogData logData, object message, Exception exception) { _log.Debug(logData, message, exception); }
        /// <summary>
        /// This params overload routes to the inner provider overload with the invariant culture,
        /// so its numbers and dates format the same on every machine.
        /// </summary>
        public void DebugFormat(string format, params object[] args) { _log.DebugFormat(this.CreateLogData(), CultureInfo.InvariantCulture, format, args); }
        /// <summary>
        /// These fixed-arity overloads pass no format provider, so their culture is the inner log's
        /// default, which can differ from the params overload above.
        /// </summary>
        public void DebugFormat(string format, object arg0) { _log.DebugFormat(this.CreateLogData(), format, arg0); }
        public void DebugFormat(string format, object arg0, object arg1) { _log.DebugFormat(this.CreateLogData(), format, arg0, arg1); }
        public void DebugFormat(string format, object arg0, object arg1, object arg2) { _log.DebugFormat(this.CreateLogData(), format, arg0, arg1, arg2); }
        /// <summary>
        /// An explicit provider replaces the invariant culture that the plain params overload would
        /// use.
        /// </summary>
        public void DebugFormat(IFormatProvider provider, string format, params object[] args) { _log.DebugFormat(this.CreateLogData(), provider, format, args); }
        public void DebugFormat(ILogData logData, string format, object arg0) { _log.DebugFormat(logData, format, arg0); }
        public void DebugFormat(ILogData logData, string format, object arg0, object arg1) { _log.DebugFormat(logData, format, arg0, arg1); }
        public void DebugFormat(ILogData logData, string format, object arg0, object arg1, object arg2) { _log.DebugFormat(logData, format, arg0, arg1, arg2); }
        /// <summary>
        /// With caller log data, the params overload passes no provider, unlike the params overload
        /// without log data, which fixes the invariant culture.
        /// </summary>
        public void DebugFormat(ILogData logData, string format, params object[] args) { _log.DebugFormat(logData, format, args); }
        public void DebugFormat(ILogData logData, IFormatProvider provider, string format, params object[] args) { _log.DebugFormat(logData, provider, format, args); }

        /// <summary>
        /// Info follows the same split as Debug: session data is built only when the caller gives
        /// none.
        /// </summary>
        public void Info(object message) { _log.Info(this.CreateLogData(), message); }
        public void Info(ILogData logData, object message) { _log.Info(logData, message); }
        public void Info(object message, Exception exception) { _log.Info(this.CreateLogData(), message, exception); }
        public void Info(ILogData logData, object message, Exception exception) { _log.Info(logData, message, exception); }
        /// <summary>
        /// As with DebugFormat, only this params form without a provider pins the invariant
        /// culture.
        /// </summary>
        public void InfoFormat(string format, params object[] args) { _log.InfoFormat(this.CreateLogData(), CultureInfo.InvariantCulture, format, args); }
        public void InfoFormat(string format, object arg0) { _log.InfoFormat(this.CreateLogData(), format, arg0); }
        public void InfoFormat(string format, object arg0, object arg1) { _log.InfoFormat(this.CreateLogData(), format, arg0, arg1); }
        public void InfoFormat(string format, object arg0, object arg1, object arg2) { _log.InfoFormat(this.CreateLogData(), format, arg0, arg1, arg2); }
        public void InfoFormat(IFormatProvider provider, string format, params object[] args) { _log.InfoFormat(this.CreateLogData(), provider, format, args); }
        public void InfoFormat(ILogData logData, string format, object arg0) { _log.InfoFormat(logData, format, arg0); }
        public void InfoFormat(ILogData logData, string format, object arg0, object arg1) { _log.InfoFormat(logData, format, arg0, arg1); }
        public void InfoFormat(ILogData logData, string format, object arg0, object arg1, object arg2) { _log.InfoFormat(logData, format, arg0, arg1, arg2); }
        public void InfoFormat(ILogData logData, string format, params object[] args) { _log.InfoFormat(logData, format, args); }
        public void InfoFormat(ILogData logData, IFormatProvider provider, string format, params object[] args) { _log.InfoFormat(logData, provider, format, args); }

        /// <summary>
        /// Warn overloads follow the Debug pattern, including building log data before the level is
        /// checked.
        /// </summary>
        public void Warn(object message) { _log.Warn(this.CreateLogData(), message); }
        public void Warn(ILogData logData, object message) { _log.Warn(logData, message); }
        public void Warn(object message, Exception exception) { _log.Warn(this.CreateLogData(), message, exception); }
        public void Warn(ILogData logData, object message, Exception exception) { _log.Warn(logData, message, exception); }
        /// <summary>
        /// Invariant culture is pinned here as well; the fixed-arity forms below use the inner
        /// default.
        /// </summary>
        public void WarnFormat(string format, params object[] args) { _log.WarnFormat(this.CreateLogData(), CultureInfo.InvariantCulture, format, args); }
        public void WarnFormat(string format, object arg0) { _log.WarnFormat(this.CreateLogData(), format, arg0); }
        public void WarnFormat(string format, object arg0, object arg1) { _log.WarnFormat(this.CreateLogData(), format, arg0, arg1); }
        public void WarnFormat(string format, object arg0, object arg1, object arg2) { _log.WarnFormat(this.CreateLogData(), format, arg0, arg1, arg2); }
        public void WarnFormat(IFormatProvider provider, string format, params object[] args) { _log.WarnFormat(this.CreateLogData(), provider, format, args); }
        public void WarnFormat(ILogData logData, string format, object arg0) { _log.WarnFormat(logData, format, arg0); }
        public void WarnFormat(ILogData logData, string format, object arg0, object arg1) { _log.WarnFormat(logData, format, arg0, arg1); }
        public void WarnFormat(ILogData logData, string format, object arg0, object arg1, object arg2) { _log.WarnFormat(logData, format, arg0, arg1, arg2); }
        public void WarnFormat(ILogData logData, string format, params object[] args) { _log.WarnFormat(logData, format, args); }
        public void WarnFormat(ILogData logData, IFormatProvider provider, string format, params object[] args) { _log.WarnFormat(logData, provider, format, args); }

        /// <summary>
        /// Error overloads mirror the other levels, so an exception logged here gets the session
        /// column when a context is present.
        /// </summary>
        public void Error(object message) { _log.Error(this.CreateLogData(), message); }
        public void Error(ILogData logData, object message) { _log.Error(logData, message); }
        public void Error(object message, Exception exception) { _log.Error(this.CreateLogData(), message, exception); }
        public void Error(ILogData logData, object message, Exception exception) { _log.Error(logData, message, exception); }
        /// <summary>
        /// Same culture rule as the other params overloads without a provider.
        /// </summary>
        public void ErrorFormat(string format, params object[] args) { _log.ErrorFormat(this.CreateLogData(), CultureInfo.InvariantCulture, format, args); }
        public void ErrorFormat(string format, object arg0) { _log.ErrorFormat(this.CreateLogData(), format, arg0); }
        public void ErrorFormat(string format, object arg0, object arg1) { _log.ErrorFormat(this.CreateLogData(), format, arg0, arg1); }
        public void ErrorFormat(string format, object arg0, object arg1, object arg2) { _log.ErrorFormat(this.CreateLogData(), format, arg0, arg1, arg2); }
        public void ErrorFormat(IFormatProvider provider, string format, params object[] args) { _log.ErrorFormat(this.CreateLogData(), provider, format, args); }
        public void ErrorFormat(ILogData logData, string format, object arg0) { _log.ErrorFormat(logData, format, arg0); }
        public void ErrorFormat(ILogData logData, string format, object arg0, object arg1) { _log.ErrorFormat(logData, format, arg0, arg1); }
        public void ErrorFormat(ILogData logData, string format, object arg0, object arg1, object arg2) { _log.ErrorFormat(logData, format, arg0, arg1, arg2); }
        public void ErrorFormat(ILogData logData, string format, params object[] args) { _log.ErrorFormat(logData, format, args); }
        public void ErrorFormat(ILogData logData, IFormatProvider provider, string format, params object[] args) { _log.ErrorFormat(logData, provider, format, args); }

        /// <summary>
        /// Fatal overloads mirror the other levels and end in the inner Fatal calls.
        /// </summary>
        public void Fatal(object message) { _log.Fatal(this.CreateLogData(), message); }
        public void Fatal(ILogData logData, object message) { _log.Fatal(logData, message); }
        public void Fatal(object message, Exception exception) { _log.Fatal(this.CreateLogData(), message, exception); }
        public void Fatal(ILogData logData, object message, Exception exception) { _log.Fatal(logData, message, exception); }
        /// <summary>
        /// Same culture rule as the other params overloads without a provider.
        /// </summary>
        public void FatalFormat(string format, params object[] args) { _log.FatalFormat(this.CreateLogData(), CultureInfo.InvariantCulture, format, args); }
        public void FatalFormat(string format, object arg0) { _log.FatalFormat(this.CreateLogData(), format, arg0); }
        public void FatalFormat(string format, object arg0, object arg1) { _log.FatalFormat(this.CreateLogData(), format, arg0, arg1); }
        public void FatalFormat(string format, object arg0, object arg1, object arg2) { _log.FatalFormat(this.CreateLogData(), format, arg0, arg1, arg2); }
        public void FatalFormat(IFormatProvider provider, string format, params object[] args) { _log.FatalFormat(this.CreateLogData(), provider, format, args); }
        public void FatalFormat(ILogData logData, string format, object arg0) { _log.FatalFormat(logData, format, arg0); }
        public void FatalFormat(ILogData logData, string format, object arg0, object arg1) { _log.FatalFormat(logData, format, arg0, arg1); }
        public void FatalFormat(ILogData logData, string format, object arg0, object arg1, object arg2) { _log.FatalFormat(logData, format, arg0, arg1, arg2); }
        public void FatalFormat(ILogData logData, string format, params object[] args) { _log.FatalFormat(logData, format, args); }
        public void FatalFormat(ILogData logData, IFormatProvider provider, string format, params object[] args) { _log.FatalFormat(logData, provider, format, args); }

        /// <summary>
        /// The delegate is passed on without being called here, so whether and when it runs is left
        /// to the inner log. The log data is still built at call time, before any level check.
        /// </summary>
        public void Debug(Func<object> message) { _log.Debug(this.CreateLogData(), message); }
        public void Debug(ILogData logData, Func<object> message) { _log.Debug(logData, message); }
        public void Debug(Func<object> message, Exception exception) { _log.Debug(this.CreateLogData(), message, exception); }
        public void Debug(ILogData logData, Func<object> message, Exception exception) { _log.Debug(logData, message, exception); }

        /// <summary>
        /// Info delegate overloads follow the same deferred pattern as Debug.
        /// </summary>
        public void Info(Func<object> message) { _log.Info(this.CreateLogData(), message); }
        public void Info(ILogData logData, Func<object> message) { _log.Info(logData, message); }
        public void Info(Func<object> message, Exception exception) { _log.Info(this.CreateLogData(), message, exception); }
        public void Info(ILogData logData, Func<object> message, Exception exception) { _log.Info(logData, message, exception); }

        /// <summary>
        /// Warn delegate overloads follow the same deferred pattern.
        /// </summary>
        public void Warn(Func<object> message) { _log.Warn(this.CreateLogData(), message); }
        public void Warn(ILogData logData, Func<object> message) { _log.Warn(logData, message); }
        public void Warn(Func<object> message, Exception exception) { _log.Warn(this.CreateLogData(), message, exception); }
        public void Warn(ILogData logData, Func<object> message, Exception exception) { _log.Warn(logData, message, exception); }

        /// <summary>
        /// Error delegate overloads follow the same deferred pattern.
        /// </summary>
        public void Error(Func<object> message) { _log.Error(this.CreateLogData(), message); }
        public void Error(ILogData logData, Func<object> message) { _log.Error(logData, message); }
        public void Error(Func<object> message, Exception exception) { _log.Error(this.CreateLogData(), message, exception); }
        public void Error(ILogData logData, Func<object> message, Exception exception) { _log.Error(logData, message, exception); }

        /// <summary>
        /// Fatal delegate overloads follow the same deferred pattern and close the forwarding
        /// surface.
        /// </summary>
        public void Fatal(Func<object> message) { _log.Fatal(this.CreateLogData(), message); }
        public void Fatal(ILogData logData, Func<object> message) { _log.Fatal(logData, message); }
        public void Fatal(Func<object> message, Exception exception) { _log.Fatal(this.CreateLogData(), message, exception); }
        public void Fatal(ILogData logData, Func<object> message, Exception exception) { _log.Fatal(logData, message, exception); }

        #endregion

        /// <summary>
        /// Returns null when there is no usable session, so the inner log gets no log data rather
        /// than a record with an empty session. Otherwise it builds a fresh LogData for each call.
        /// </summary>
        private ILogData CreateLogData()
        {
            // Both checks are needed: the context may be null when the wrapper was built without
            // one, and a present context may still have no session.
            if (_callContext == null || _callContext.ProxySession == null)
            {
                return null;
            }

            // The session is read on every call, not at construction, so each record reflects the
            // context's session at the moment it is logged.
            return new LogData(_callContext.ProxySession);
        }
    }

}
