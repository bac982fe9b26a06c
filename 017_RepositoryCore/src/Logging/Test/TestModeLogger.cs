/*
 * Gates logging by test-mode facility: every value of RepositoryTestModeLogFacility starts
 * inactive, and Activate or Deactivate switch it. Each Debug, Info, Warn and Error overload writes
 * to the caller-supplied log only when its facility is active, prefixing the message with the
 * facility. The Format variants build their text with the current culture only after that check
 * passes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Logging;
using Repository.Domain.Model;

namespace Repository.Core.Logging.Test
{
    internal class TestModeLogger : ITestModeLogger
    {
        private readonly IQSLog _logger;
        /// <summary>
        /// Filled in the constructor with one entry per enum value, so lookups for defined values
        /// always find a key; an undefined value throws KeyNotFoundException in IsActive and the
        /// logging methods, while Activate or Deactivate would add it.
        /// </summary>
        private readonly IDictionary<RepositoryTestModeLogFacility, bool> _activeFacilities;

        public TestModeLogger(IQSLogManager logManager)
        {
            _logger = logManager.GetLogger(Facility.Repository, GetType());
            // Every facility begins as false, so nothing is written until Activate is called.
            _activeFacilities = Enum.GetValues(typeof(RepositoryTestModeLogFacility)).Cast<RepositoryTestModeLogFacility>().ToDictionary(facility => facility, facility => false);
        }

        /// <summary>
        /// Lists all facilities, active or not; use IsActive to tell them apart.
        /// </summary>
        public IEnumerable<RepositoryTestModeLogFacility> Facilities => _activeFacilities.Keys;

        public bool IsActive(RepositoryTestModeLogFacility facility) { return _activeFacilities[facility]; }

        public void Activate(RepositoryTestModeLogFacility facility)
        {
            _activeFacilities[facility] = true;
            _logger.Debug("Test mode log facility activated: " + facility);
        }

        public void Deactivate(RepositoryTestModeLogFacility facility)
        {
            _activeFacilities[facility] = false;
            _logger.Debug("Test mode log facility deactivated: " + facility);
        }

        /// <summary>
        /// The facility check comes first, so for an inactive facility the message is never
        /// formatted and the log is never called.
        /// </summary>
        public void Debug(IQSLog log, RepositoryTestModeLogFacility facility, object message) { if (_activeFacilities[facility]) log.Debug(GetMessage(facility, message)); }

        public void Debug(IQSLog log, RepositoryTestModeLogFacility facility, object message, Exception exception) { if (_activeFacilities[facility]) log.Debug(GetMessage(facility, message), exception); }

        /// <summary>
        /// string.Format runs only when the facility is active, so a bad format string or argument
        /// list throws FormatException only then.
        /// </summary>
        public void DebugFormat(IQSLog log, RepositoryTestModeLogFacility facility, string format, params object[] args) { if (_activeFacilities[facility]) log.Debug(GetMessage(facility, string.Format(CultureInfo.CurrentCulture, format, args))); }

        public void Info(IQSLog log, RepositoryTestModeLogFacility facility, object message) { if (_activeFacilities[facility]) log.Info(GetMessage(facility, message)); }

        public void Info(IQSLog log, RepositoryTestModeLogFacility facility, object message, Exception exception) { if (_activeFacilities[facility]) log.Info(GetMessage(facility, message), exception); }

        public void InfoFormat(IQSLog log, RepositoryTestModeLogFacility facility, string format, params object[] args) { if (_activeFacilities[facility]) log.Info(GetMessage(facility, string.Format(CultureInfo.CurrentCulture, format, args))); }

        public void Warn(IQSLog log, RepositoryTestModeLogFacility facility, object message) { if (_activeFacilities[facility]) log.Warn(GetMessage(facility, message)); }

        public void Warn(IQSLog log, RepositoryTestModeLogFacility facility, object message, Exception exception) { if (_activeFacilities[facility]) log.Warn(GetMessage(facility, message), exception); }

        public void WarnFormat(IQSLog log, RepositoryTestModeLogFacility facility, string format, params object[] args) { if (_activeFacilities[facility]) log.Warn(GetMessage(facility, string.Format(CultureInfo.CurrentCulture, format, args))); }

        public void Error(IQSLog log, RepositoryTestModeLogFacility facility, object message) { if (_activeFacilities[facility]) log.Error(GetMessage(facility, message)); }

        public void Error(IQSLog log, RepositoryTestModeLogFacility facility, object message, Exception exception) { if (_activeFacilities[facility]) log.Error(GetMessage(facility, message), exception); }

        public void ErrorFormat(IQSLog log, RepositoryTestModeLogFacility facility, string format, params object[] args) { if (_activeFacilities[facility]) log.Error(GetMessage(facility, string.Format(CultureInfo.CurrentCulture, format, args))); }

        /// <summary>
        /// Produces '&lt;facility&gt;: &lt;message&gt;', using the enum's name for the facility and
        /// the message's own ToString.
        /// </summary>
        private static string GetMessage(RepositoryTestModeLogFacility facility, object message) { return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", facility, message); }
    }
}
