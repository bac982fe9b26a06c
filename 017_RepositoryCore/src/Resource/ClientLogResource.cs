using System;
using Garvovex.Sense.Logging;
using Repository.Core.Logging;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Writes log entries sent by client applications and the management console to the
    /// QrsService and ManagementConsole logs.
    /// </summary>
    internal class ClientLogResource : IClientLogResource
    {
        private readonly IQSLogManager _logManager;
        private readonly IUserContext _userContext;

        public ClientLogResource(IQSLogManager logManager, IUserContext userContext)
        {
            _logManager = logManager;
            _userContext = userContext;
        }

        public void WriteApplicationLog(ApplicationLogInfo logInfo)
        {
            _logManager.LogApplicationData(GetType(), ToLogLevel(logInfo.LogLevel), new QrsApplicationLogData(logInfo.ApplicationName, _userContext), logInfo.Message);
        }

        public void WriteManagmentConsoleLog(ManagementConsoleLogInfo logInfo)
        {
            _logManager.LogManagementConsoleData(GetType(), ToLogLevel(logInfo.LogLevel), new ManagementConsoleLogData(logInfo.Browser, _userContext), logInfo.Message);
        }

        /// <summary>
        /// The level arrives as free text ("info", "Error"...); text that names no level logs as Info.
        /// </summary>
        private static QSLogLevel ToLogLevel(string logLevel)
        {
            return Enum.TryParse(logLevel, true, out QSLogLevel level) ? level : QSLogLevel.Info;
        }
    }
}
