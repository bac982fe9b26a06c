using Garvovex.Sense.Logging;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Logging.Test
{
    /// <summary>
    /// Provides an interface for the <see cref="TestModeLogger"/> class.
    /// </summary>
    public interface ITestModeLogger
    {
        /// <summary>
        /// Returns the list of facilities which are supported by the Test Logger
        /// </summary>
        IEnumerable<RepositoryTestModeLogFacility> Facilities { get; }

        /// <summary>
        /// Returns true if the logger is active for the specified facility. Returns false otherwise
        /// </summary>
        /// <param name="facility">Facility</param>
        /// <returns>True if active. False otherwise.</returns>
        Boolean IsActive(RepositoryTestModeLogFacility facility);

        /// <summary>
        /// Activates the logger for the specified facility
        /// </summary>
        /// <param name="facility">Facility</param>
        void Activate(RepositoryTestModeLogFacility facility);

        /// <summary>
        /// Deactivates the logger for the specified facility
        /// </summary>
        /// <param name="facility">Facility</param>
        void Deactivate(RepositoryTestModeLogFacility facility);

        /// <summary>
        /// Logs a debug event for the specified facility
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility.</param>
        /// <param name="message">The message.</param>
        void Debug(IQSLog log, RepositoryTestModeLogFacility facility, Object message);

        /// <summary>
        /// Logs a debug event for the specified facility
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility.</param>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        void Debug(IQSLog log, RepositoryTestModeLogFacility facility, Object message, Exception exception);

        /// <summary>
        /// Logs a formatted debug event for the specified facility
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility.</param>
        /// <param name="format">The string format.</param>
        /// <param name="args">String format's arguments.</param>
        void DebugFormat(IQSLog log, RepositoryTestModeLogFacility facility, String format, params Object[] args);

        /// <summary>
        /// Logs an informative event for the specified facility
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility</param>
        /// <param name="message">The message.</param>
        void Info(IQSLog log, RepositoryTestModeLogFacility facility, Object message);

        /// <summary>
        /// Logs an exception event for the specified facility
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility.</param>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        void Info(IQSLog log, RepositoryTestModeLogFacility facility, Object message, Exception exception);

        /// <summary>
        /// Logs a formatted information event for the specified facility
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility.</param>
        /// <param name="format">The string format.</param>
        /// <param name="args">String format's arguments.</param>
        void InfoFormat(IQSLog log, RepositoryTestModeLogFacility facility, String format, params Object[] args);

        /// <summary>
        /// Logs a warning event for the specified facility
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility.</param>
        /// <param name="message">The message.</param>
        void Warn(IQSLog log, RepositoryTestModeLogFacility facility, Object message);

        /// <summary>
        /// Logs an exception event for the specified facility
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility.</param>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        void Warn(IQSLog log, RepositoryTestModeLogFacility facility, Object message, Exception exception);

        /// <summary>
        /// Logs a formatted warning event for the specified facility
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility</param>
        /// <param name="format">The string format.</param>
        /// <param name="args">String format's arguments.</param>
        void WarnFormat(IQSLog log, RepositoryTestModeLogFacility facility, String format, params Object[] args);

        /// <summary>
        /// Logs an error event
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility</param>
        /// <param name="message">The message.</param>
        void Error(IQSLog log, RepositoryTestModeLogFacility facility, Object message);

        /// <summary>
        /// Logs an exception event for the specified facility.
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility.</param>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        void Error(IQSLog log, RepositoryTestModeLogFacility facility, Object message, Exception exception);

        /// <summary>
        /// Logs a formatted error event for the specified facility
        /// </summary>
        /// <param name="log">The logger.</param>
        /// <param name="facility">The facility.</param>
        /// <param name="format">The string format.</param>
        /// <param name="args">String format's arguments.</param>
        void ErrorFormat(IQSLog log, RepositoryTestModeLogFacility facility, String format, params Object[] args);
    }
}
