// Stand-in for the maker's Garvovex.Sense.Common.Logging.ILogMaster/LogMaster: writes service, audit
// activity and audit security entries (the caller's fields joined into one line) to the matching facility's
// log, and keeps the additional info a resource sets for its call.
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.Common.Logging
{
    public interface ILogMaster
    {
        void Initiate(GarvovexService service);

        void AddServiceLogging(IQSLogManager logManager, Type type, QSLogLevel level, params object[] fields);

        void AddAuditActivityLogging(IQSLogManager logManager, Type type, params object[] fields);

        void AddAuditSecurityLogging(IQSLogManager logManager, Type type, params object[] fields);

        void SetAdditionalInfoFields(ICallContext callContext, string objectId, string objectName, string message = null);

        void AddServiceLogging(IQSLogManager logManager, Type type, QSLogLevel level, ICallContext callContext, string objectId, string objectName, string qrsServiceUri, UseCase useCase, int statusCode, string message, string details, Exception exception = null);

        void AddAuditActivityLogging(IQSLogManager logManager, Type type, ICallContext callContext, string objectId, string objectName, string qrsServiceUri, UseCase useCase, int statusCode, string message, string details, Exception exception = null, bool exceptionMessageErrorDescription = false, QSLogLevel logLevel = QSLogLevel.Info);

        void AddAuditSecurityLogging(IQSLogManager logManager, Type type, ICallContext callContext, SecurityClass securityClass, string userDirectory, string sessionId, string callPath, string qrsServiceUri, UseCase useCase, int statusCode, string message, string details, Exception exception = null, bool opidLogging = false, QSLogLevel logLevel = QSLogLevel.Info);
    }

    public class LogMaster : ILogMaster
    {
        public const string ObjectIdInfo = "X-Garvovex-ObjectId";
        public const string ObjectNameInfo = "X-Garvovex-ObjectName";
        public const string SuccessInfo = "X-Garvovex-SuccessInfo";

        public GarvovexService Service { get; private set; }

        public void Initiate(GarvovexService service)
        {
            Service = service;
        }

        public void AddServiceLogging(IQSLogManager logManager, Type type, QSLogLevel level, params object[] fields)
        {
            Write(logManager.GetLogger(Facility.Service, type), level, fields);
        }

        public void AddAuditActivityLogging(IQSLogManager logManager, Type type, params object[] fields)
        {
            Write(logManager.GetLogger(Facility.AuditActivity, type), QSLogLevel.Info, fields);
        }

        public void AddAuditSecurityLogging(IQSLogManager logManager, Type type, params object[] fields)
        {
            Write(logManager.GetLogger(Facility.AuditSecurity, type), QSLogLevel.Info, fields);
        }

        public void AddServiceLogging(IQSLogManager logManager, Type type, QSLogLevel level, ICallContext callContext, string objectId, string objectName, string qrsServiceUri, UseCase useCase, int statusCode, string message, string details, Exception exception = null)
        {
            Write(logManager.GetLogger(Facility.Service, type), level, new object[] { callContext, objectId, objectName, qrsServiceUri, useCase, statusCode, message, details, exception?.Message });
        }

        public void AddAuditActivityLogging(IQSLogManager logManager, Type type, ICallContext callContext, string objectId, string objectName, string qrsServiceUri, UseCase useCase, int statusCode, string message, string details, Exception exception = null, bool exceptionMessageErrorDescription = false, QSLogLevel logLevel = QSLogLevel.Info)
        {
            var description = exceptionMessageErrorDescription && exception != null ? exception.Message : details;
            Write(logManager.GetLogger(Facility.AuditActivity, type), logLevel, new object[] { callContext, objectId, objectName, qrsServiceUri, useCase, statusCode, message, description });
        }

        public void AddAuditSecurityLogging(IQSLogManager logManager, Type type, ICallContext callContext, SecurityClass securityClass, string userDirectory, string sessionId, string callPath, string qrsServiceUri, UseCase useCase, int statusCode, string message, string details, Exception exception = null, bool opidLogging = false, QSLogLevel logLevel = QSLogLevel.Info)
        {
            Write(logManager.GetLogger(Facility.AuditSecurity, type), logLevel, new object[] { callContext, securityClass, userDirectory, sessionId, callPath, qrsServiceUri, useCase, statusCode, message, details, exception?.Message, opidLogging ? "opid" : null });
        }

        public void SetAdditionalInfoFields(ICallContext callContext, string objectId, string objectName, string message = null)
        {
            if (callContext?.AdditionalInfo == null)
                return;

            callContext.AdditionalInfo[ObjectIdInfo] = objectId;
            callContext.AdditionalInfo[ObjectNameInfo] = objectName;
            if (message != null)
                callContext.AdditionalInfo[SuccessInfo] = message;
        }

        private void Write(IQSLog log, QSLogLevel level, IEnumerable<object> fields)
        {
            var line = string.Join("\t", new object[] { Service }.Concat(fields ?? Enumerable.Empty<object>()).Select(Describe));
            switch (level)
            {
                case QSLogLevel.Off:
                    return;
                case QSLogLevel.Fatal:
                    log.Fatal(line);
                    break;
                case QSLogLevel.Error:
                    log.Error(line);
                    break;
                case QSLogLevel.Warning:
                    log.Warn(line);
                    break;
                case QSLogLevel.Debug:
                case QSLogLevel.Trace:
                    log.Debug(line);
                    break;
                default:
                    log.Info(line);
                    break;
            }
        }

        private static string Describe(object field)
        {
            var callContext = field as ICallContext;
            if (callContext != null)
                return $"{callContext.UserDirectory}\\{callContext.UserId}";
            return field?.ToString() ?? string.Empty;
        }
    }
}
