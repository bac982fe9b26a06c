/*
 * Offers test and maintenance operations for the repository. These cover registering REST
 * notification listeners, switching test-mode log facilities and HTTP traffic logging, reloading
 * the entity cache and hard-deleting old records. Facility arguments are checked against the enum
 * before the test-mode logger is touched. The synchronized-persistence calls always throw,
 * reporting that feature as deprecated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Logging;
using Repository.Core.Agent;
using Repository.Core.Agent.Actions;
using Repository.Core.Exceptions;
using Repository.Core.Logging.Test;
using Repository.Core.Repository.Notification.Test;
using Repository.Domain.Model;
using System.Linq;

namespace Repository.Core.Resource
{
    public class TestResource : ITestResource
    {
        private readonly ITestRESTNotifier _restNotifier;
        private readonly ITestModeLogger _testModeLogger;
        private readonly IQSLogManager _logManager;
        private readonly IWorkScope _workScope;
        /// <summary>
        /// Factories that take a threshold (and, for the database action, a list of entity type
        /// names) and return a cleaning action to execute.
        /// </summary>
        private readonly Func<double, IList<string>, ITriggerAgentCleaningAction> _entityCleaningActionProvider;
        private readonly Func<double, ITriggerAgentCleaningAction> _inMemoryCleaningActionProvider;

        public TestResource(ITestRESTNotifier restNotifier, ITestModeLogger testModeLogger, IQSLogManager logManager, IWorkScope workscope
            , Func<double, IList<string>,ITriggerAgentCleaningAction> entityCleaningActionProvider,
            Func<double, ITriggerAgentCleaningAction> inMemoryCleaningActionProvider)
        {
            _restNotifier = restNotifier;
            _testModeLogger = testModeLogger;
            _logManager = logManager;
            _workScope = workscope;
            _entityCleaningActionProvider = entityCleaningActionProvider;
            _inMemoryCleaningActionProvider = inMemoryCleaningActionProvider;
        }

        public bool SyncIsPaused()
        {
            throw UnsupportedRepositoryOperationException.DeprecatedFeatureException("Synchronized Persistence");
        }

        public void PauseSync()
        {
            throw UnsupportedRepositoryOperationException.DeprecatedFeatureException("Synchronized Persistence");
        }

        public void ResumeSync()
        {
            throw UnsupportedRepositoryOperationException.DeprecatedFeatureException("Synchronized Persistence");
        }

        public Guid AddEventListener(TestNotificationSettings settings)
        {
            // The returned handle is what RemoveEventListener needs to unregister the listener
            // later.
            return _restNotifier.Register(settings);
        }

        public void RemoveEventListener(Guid handle)
        {
            _restNotifier.Unregister(handle);
        }

        public List<string> GetLogFacilities()
        {
            // Facility values are returned by their enum names.
            return _testModeLogger.Facilities.Select(facility => facility.ToString()).ToList();
        }

        public bool LogIsActive(RepositoryTestModeLogFacility facility)
        {
            ValidateTestModeLogFacility(facility);
            return _testModeLogger.IsActive(facility);
        }

        public void ActivateLog(RepositoryTestModeLogFacility facility)
        {
            ValidateTestModeLogFacility(facility);
            _testModeLogger.Activate(facility);
        }

        public void DeactivateLog(RepositoryTestModeLogFacility facility)
        {
            ValidateTestModeLogFacility(facility);
            _testModeLogger.Deactivate(facility);
        }

        public void EnableTrafficLog(bool enable)
        {
            // Only the HTTP traffic facility changes: it is set to Debug when enabled and to Info
            // when disabled.
            _logManager.SetLogLevel(new Dictionary<Facility, QSLogLevel>()
                {
                    {Facility.HTTPTraffic, enable ? QSLogLevel.Debug : QSLogLevel.Info}
                });
        }

        private static void ValidateTestModeLogFacility(RepositoryTestModeLogFacility facility)
        {
            // Enum.IsDefined rejects values outside the enum, such as an integer cast to
            // RepositoryTestModeLogFacility that has no named member.
            if (!Enum.IsDefined(typeof(RepositoryTestModeLogFacility), facility))
            {
                throw new ValidationFailedException("Invalid facility value: " + facility);
            }
        }

        public void ReloadEntityCache()
        {
            // The reload runs inside a work scope that resolves the core service for the call.
            _workScope.Work<ICore>(core => core.ReloadEntityCache());
        }

        public void HardDeleteOldRecords(string entityType, double databaseCleaningThreshold, double inMemoryCleaningThreshold)
        {
            // The database action is limited to the one given entity type and runs first; the
            // in-memory action runs afterwards with its own threshold. If the first action throws,
            // the second is not run.
            _entityCleaningActionProvider(databaseCleaningThreshold,
                new List<string>() {entityType}).Execute();
            _inMemoryCleaningActionProvider(inMemoryCleaningThreshold).Execute();
        }

        public void CleanOrphansForAll()
        {
        }
    }
}
