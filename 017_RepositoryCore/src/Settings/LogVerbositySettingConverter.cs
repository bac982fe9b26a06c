/*
 * Turns the repository service's log verbosity settings into a map from log facility to log level.
 * Convert walks every value of the Facility enum, picks the matching setting property and passes
 * it through one of three private mappers, chosen by the enum type that setting uses. Facilities
 * listed as not applicable are skipped silently, and any facility the switch does not name is
 * skipped with a warning. The result holds an entry only for facilities that received a level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Logging;
using Repository.Domain.Model;

namespace Repository.Core.Settings
{
    public class LogVerbositySettingConverter : ILogVerbositySettingConverter
    {
        /// <summary>
        /// Sys-facility logger, used only to warn about facilities that have no matching setting.
        /// </summary>
        private readonly IQSLog _log;

        public LogVerbositySettingConverter(IQSLogManager logManager)
        {
            // _declaringType is static, so the type initializer has already set it before this
            // instance constructor runs, even though it is declared at the bottom of the class.
            _log = logManager.GetLogger(Facility.Sys, _declaringType);
        }

        /// <summary>
        /// verbositySetting is read for every mapped facility, so a null argument throws
        /// NullReferenceException at the first mapped facility the loop reaches.
        /// </summary>
        public Dictionary<Facility, QSLogLevel> Convert(RepositoryServiceSettingsLogVerbosity verbositySetting)
        {
            var settings = new Dictionary<Facility, QSLogLevel>();
            // Enum.GetValues returns the facilities in ascending numeric order. A facility added
            // to the enum later falls to the default branch until a case is written for it.
            foreach (var logFacility in Enum.GetValues(typeof(Facility)).Cast<Facility>())
            {
                QSLogLevel logLevel;
                switch (logFacility)
                {
                    case Facility.Application:
                        logLevel = ConvertLogVerbositySettingValue(verbositySetting.LogVerbosityApplication);
                        break;
                    case Facility.Audit:
                        logLevel = ConvertLogVerbositySettingValue(verbositySetting.LogVerbosityAudit);
                        break;
                    case Facility.License:
                        logLevel = ConvertLicenseLogVerbositySettingValue(verbositySetting.LogVerbosityLicense);
                        break;
                    case Facility.MngmntConsole:
                        logLevel = ConvertLogVerbositySettingValue(verbositySetting.LogVerbosityManagementConsole);
                        break;
                    case Facility.Performance:
                        logLevel = ConvertLogVerbositySettingValue(verbositySetting.LogVerbosityPerformance);
                        break;
                    case Facility.Security:
                        logLevel = ConvertLogVerbositySettingValue(verbositySetting.LogVerbositySecurity);
                        break;
                    case Facility.SyncApp:
                        logLevel = ConvertLogVerbositySettingValue(verbositySetting.LogVerbositySynchronization);
                        break;
                    case Facility.Sys:
                        logLevel = ConvertLogVerbositySettingValue(verbositySetting.LogVerbositySystem);
                        break;
                    case Facility.UserMngmnt:
                        logLevel = ConvertLogVerbositySettingValue(verbositySetting.LogVerbosityUserManagement);
                        break;
                    // Rule and RuleActivity both read LogVerbosityRuleAudit, so one setting drives
                    // two facilities.
                    case Facility.Rule:
                        logLevel = ConvertLogVerbositySettingValue(verbositySetting.LogVerbosityRuleAudit);
                        break;
                    case Facility.RuleActivity:
                        logLevel = ConvertLogVerbositySettingValue(verbositySetting.LogVerbosityRuleAudit);
                        break;
                    case Facility.AuditActivity:
                        // The audit activity and audit security settings use their own enum.
                        logLevel = ConvertProductionLogVerbositySettingValue(verbositySetting.LogVerbosityAuditActivity);
                        break;
                    case Facility.AuditSecurity:
                        logLevel = ConvertProductionLogVerbositySettingValue(verbositySetting.LogVerbosityAuditSecurity);
                        break;
                    case Facility.Service:
                        logLevel = ConvertLogVerbositySettingValue(verbositySetting.LogVerbosityService);
                        break;
                    //these log facilities are currently not applicable to the Repository
                    case Facility.DataConnect:
                    case Facility.DataPrep:
                    case Facility.ExecutionEngine:
                    case Facility.ISE:
                    case Facility.LogMgmt:
                    case Facility.LocalPrint:
                    case Facility.QieProxy:
                    case Facility.Repository:
                    case Facility.SAL:
                    case Facility.Scalability:
                        // continue skips the Add below, so these facilities get no entry rather
                        // than a default level; an indexer lookup for one of them on the result
                        // throws KeyNotFoundException.
                        continue;
                    default:
                        // Unlike the group above, an unnamed facility is logged as a warning on
                        // every call to Convert, and it is also left out of the map.
                        _log.Warn("There is no setting for the log facility " + logFacility
                                  + ". It could be applicable to this service");
                        continue;
                }
                // This line is reached only through a break, so logLevel is always assigned here.
                // That is why the uninitialised declaration above compiles.
                settings.Add(logFacility, logLevel);
            }

            return settings;
        }

        /// <summary>
        /// Maps the shared service verbosity enum one to one, with Warning becoming Warn. There is
        /// no Off level here, and any other value, such as an integer cast to the enum outside its
        /// named members, falls back to Error.
        /// </summary>
        private static QSLogLevel ConvertLogVerbositySettingValue(ServiceLogVerbosityEnum logVerbositySetting)
        {
            switch (logVerbositySetting)
            {
                case ServiceLogVerbosityEnum.Debug:
                    return QSLogLevel.Debug;
                case ServiceLogVerbosityEnum.Info:
                    return QSLogLevel.Info;
                case ServiceLogVerbosityEnum.Notice:
                    return QSLogLevel.Notice;
                case ServiceLogVerbosityEnum.Warning:
                    return QSLogLevel.Warn;
                case ServiceLogVerbosityEnum.Error:
                    return QSLogLevel.Error;
                case ServiceLogVerbosityEnum.Fatal:
                    return QSLogLevel.Fatal;
                default:
                    return QSLogLevel.Error;
            }
        }

        /// <summary>
        /// Basic (the default) writes the audit entries; any value not listed falls back to Error.
        /// </summary>
        private static QSLogLevel ConvertProductionLogVerbositySettingValue(AuditActivityLogVerbosityEnum logVerbositySetting)
        {
            // This is the only mapper that can yield QSLogLevel.Off, so only AuditActivity and
            // AuditSecurity can be switched off entirely through these settings.
            switch (logVerbositySetting)
            {
                case AuditActivityLogVerbosityEnum.Debug:
                    return QSLogLevel.Debug;
                case AuditActivityLogVerbosityEnum.Basic:
                    return QSLogLevel.Info;
                case AuditActivityLogVerbosityEnum.Warning:
                    return QSLogLevel.Warn;
                case AuditActivityLogVerbosityEnum.Off:
                    return QSLogLevel.Off;
                case AuditActivityLogVerbosityEnum.Error:
                    return QSLogLevel.Error;
                case AuditActivityLogVerbosityEnum.Fatal:
                    return QSLogLevel.Fatal;
                default:
                    return QSLogLevel.Error;
            }
        }

        /// <summary>
        /// Only Info and Debug are recognised; any other license setting value yields Error.
        /// </summary>
        private static QSLogLevel ConvertLicenseLogVerbositySettingValue(LogVerbosityLicenseEnum logVerbositySetting)
        {
            switch (logVerbositySetting)
            {
                case LogVerbosityLicenseEnum.Info:
                    return QSLogLevel.Error;
                case LogVerbosityLicenseEnum.Debug:
                    return QSLogLevel.Fatal;
                default:
                    return QSLogLevel.Error;
            }
        }

        /// <summary>
        /// GetCurrentMethod in a static field initializer returns the type initializer, whose
        /// DeclaringType is this class; the constructor uses it to name its logger.
        /// </summary>
        private static readonly Type _declaringType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;
    }
}
