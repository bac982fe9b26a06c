/*
 * Decorates an IQSLogManager so that each logger it returns is wrapped in a WrappedQSLog tied to
 * the call context supplied at construction. Every GetLogger overload asks the inner manager for
 * the logger and passes the result through WrapLogger, while the context, column, filter, path,
 * algorithm and level members are forwarded unchanged. The inner manager and the call context are
 * shared by all wrappers this instance creates.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Repository.Core.Logging
{
    public class WrappedLogManager : IQSLogManager
    {
        private readonly IQSLogManager _logManager;
        private readonly ICallContext _callContext;

        /// <summary>
        /// Neither argument is checked; every public member dereferences the inner manager, so a
        /// null one fails on first use rather than here.
        /// </summary>
        public WrappedLogManager(IQSLogManager logManager, ICallContext callContext)
        {
            _logManager = logManager;
            _callContext = callContext;
        }

        #region QSLogManager

        public IQSLog GetLogger(Facility facility, string name)
        {
            // Each call creates a new wrapper, so asking twice for the same logger yields two
            // distinct wrapper objects around whatever the inner manager returns.
            return WrapLogger(_logManager.GetLogger(facility, name));
        }

        public IQSLog GetLogger(Facility facility, string domain, string name)
        {
            return WrapLogger(_logManager.GetLogger(facility, domain, name));
        }

        public IQSLog GetLogger(Facility facility, Assembly assembly, string name)
        {
            return WrapLogger(_logManager.GetLogger(facility, assembly, name));
        }

        public IQSLog GetLogger(Facility facility, Type type)
        {
            return WrapLogger(_logManager.GetLogger(facility, type));
        }

        public IQSLog GetLogger(Facility facility, string domain, Type type)
        {
            return WrapLogger(_logManager.GetLogger(facility, domain, type));
        }

        public IQSLog GetLogger(Facility facility, Assembly assembly, Type type)
        {
            return WrapLogger(_logManager.GetLogger(facility, assembly, type));
        }

        /// <summary>
        /// The inner manager's context objects are returned as they are, without the call context
        /// being involved.
        /// </summary>
        public IGlobalContext GlobalContext { get { return _logManager.GlobalContext; } }

        public IThreadContext ThreadContext { get { return _logManager.ThreadContext; } }

        public ILogicalThreadContext LogicalThreadContext { get { return _logManager.LogicalThreadContext; } }

        /// <summary>
        /// Configuration calls pass straight through to the inner manager; this class keeps no
        /// settings of its own.
        /// </summary>
        public void SetAdditionalColumns(Facility facility, IEnumerable<string> columns)
        {
            _logManager.SetAdditionalColumns(facility, columns);
        }

        public void SetAdditionalColumns(ILogDataFacilityMapping config)
        {
            _logManager.SetAdditionalColumns(config);
        }

        public void SetFilterProperties(IEnumerable<Tuple<Facility, Tuple<string, string>>> filterProperties)
        {
            _logManager.SetFilterProperties(filterProperties);
        }

        public void SetConfiguration(IQSLoggingConfiguration config)
        {
            _logManager.SetConfiguration(config);
        }

        public void SetLogConfigurationFilePath(string path)
        {
            _logManager.SetLogConfigurationFilePath(path);
        }

        public string GetLogConfigurationFilePath()
        {
            return _logManager.GetLogConfigurationFilePath();
        }

        public void SetLogFilePath(string path)
        {
            _logManager.SetLogFilePath(path);
        }

        public string LogFilePath { get { return _logManager.LogFilePath; } }

        public void SetSignatureAlgorithm(IDigestAlgorithm signatureAlgorithm)
        {
            _logManager.SetSignatureAlgorithm(signatureAlgorithm);
        }

        public void SetChecksumAlgorithm(IDigestAlgorithm checksumAlgorithm)
        {
            _logManager.SetChecksumAlgorithm(checksumAlgorithm);
        }

        public void SetLogLevel(IDictionary<Facility, QSLogLevel> loglevels)
        {
            _logManager.SetLogLevel(loglevels);
        }

        #endregion

        /// <summary>
        /// The same call context instance is given to every wrapper this manager creates.
        /// </summary>
        private IQSLog WrapLogger(IQSLog logger)
        {
            return new WrappedQSLog(logger, _callContext);
        }

        /// <summary>
        /// Produces a new array with one WrappedQSLog per input logger, using the same WrapLogger
        /// path as the GetLogger overloads.
        /// </summary>
        private IQSLog[] WrapLoggers(IQSLog[] getCurrentLoggers)
        {
            var wrappedLoggers = new List<IQSLog>();
            getCurrentLoggers.ForEach(logger => wrappedLoggers.Add(WrapLogger(logger)));
            return wrappedLoggers.ToArray();
        }
    }
}
