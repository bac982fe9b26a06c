// Stand-in for the maker's Garvovex.Sense.Logging.IQSLogManager: hands out the logger of a facility.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Garvovex.Sense.Logging
{
    public interface IQSLogManager
    {
        IQSLog GetLogger(Facility facility, Type type);

        IQSLog GetLogger(Facility facility, string name);
        IQSLog GetLogger(Facility facility, string domain, string name);
        IQSLog GetLogger(Facility facility, Assembly assembly, string name);
        IQSLog GetLogger(Facility facility, string domain, Type type);
        IQSLog GetLogger(Facility facility, Assembly assembly, Type type);
        IGlobalContext GlobalContext { get; }
        IThreadContext ThreadContext { get; }
        ILogicalThreadContext LogicalThreadContext { get; }
        void SetAdditionalColumns(Facility facility, IEnumerable<string> columns);
        void SetAdditionalColumns(ILogDataFacilityMapping config);
        void SetFilterProperties(IEnumerable<Tuple<Facility, Tuple<string, string>>> filterProperties);
        void SetConfiguration(IQSLoggingConfiguration config);
        void SetLogConfigurationFilePath(string path);
        string GetLogConfigurationFilePath();
        void SetLogFilePath(string path);
        string LogFilePath { get; }
        void SetSignatureAlgorithm(IDigestAlgorithm signatureAlgorithm);
        void SetChecksumAlgorithm(IDigestAlgorithm checksumAlgorithm);
        void SetLogLevel(IDictionary<Facility, QSLogLevel> loglevels);
    }
}
