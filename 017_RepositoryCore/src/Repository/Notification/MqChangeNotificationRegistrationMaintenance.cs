/*
 * Background job that deletes message queue change notification registrations whose ModifiedDate
 * is older than a configured expiry age. Each PerformExecution run computes a UTC cutoff and
 * fetches at most one batch of expired registrations inside an elevated security scope. It then
 * deletes them through the base class helper, writes a trace entry when tracing is active, and
 * sets IsComplete from the result. The expiry age and batch size are read from node configuration
 * once, in the constructor.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Security;
using Repository.Domain.Logging;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;


namespace Repository.Core.Repository.Notification
{
    public class MqChangeNotificationRegistrationMaintenance : DeleteEntitiesBackgroundWork
    {
        /// <summary>
        /// Writes enum values as their names rather than numbers in the traced JSON.
        /// </summary>
        private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings
        {
            Converters = new JsonConverter[] { new Newtonsoft.Json.Converters.StringEnumConverter() }
        };

        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly ITraceLogger<TraceLogFacility> _traceLogger;
        private readonly IQSLog _log;
        private readonly TimeSpan _expirationTime;
        private readonly int _batchSize;


        public MqChangeNotificationRegistrationMaintenance(ISecurityWorkScope securityWorkScope, ITraceLogger<TraceLogFacility> traceLogger, IQSLogManager logManager, INodeConfig nodeConfiguration)
            : base("MQ Change Notification Registration Maintenance", "Removal of expired message queue change notification registrations", logManager)
        {
            _securityWorkScope = securityWorkScope;
            _traceLogger = traceLogger;
            _log = logManager.GetLogger(Facility.Repository, GetType());
            // Read once here, so a configuration change only affects instances created afterwards.
            _expirationTime = nodeConfiguration.AppConfig.MqChangeNotificationRegistrationExpiryTime;
            _batchSize = nodeConfiguration.AppConfig.MqChangeNotificationRegistrationMaintenanceBatchSize;
        }


        protected internal override void PerformExecution()
        {
            var expirationTime = CalculateExpirationTime();
            // All repository work happens inside the callback, which receives the repository from
            // the elevated scope.
            _securityWorkScope.WorkElevated<IModelRepository<MqChangeNotificationRegistration>>(mqRegistrationRepository =>
            {
                // The cutoff is captured before the query, so every row is compared against the
                // same instant. Take limits the run to one batch, and ToArray materialises it.
                var expiredChangeNotificationRegistrations = mqRegistrationRepository.GetAll(x => x.ModifiedDate < expirationTime, false, uint.MaxValue).Take(_batchSize).ToArray();

                // Serialized before deletion, so the trace still describes the removed rows.
                // Nothing is serialized when tracing is off.
                var serializedRegistration = _traceLogger.IsActive(TraceLogFacility.BackgroundWork) ? Serialize(expiredChangeNotificationRegistrations) : null;
                TryDeleteMany(mqRegistrationRepository, expiredChangeNotificationRegistrations, out var deletedRegistrations);

                TraceLogPurging(expiredChangeNotificationRegistrations.Length - deletedRegistrations.Count, serializedRegistration);

                if(deletedRegistrations.Count == _batchSize)
                {
                    _log.Error("Failed to delete a complete batch of expired registrations, the maintenance was interrupted.");
                    IsComplete = true;
                }
                else
                {
                    // With a batch size of 100, finding 40 expired rows sets IsComplete to true.
                    // Finding exactly 100 leaves it false, since more may remain.
                    IsComplete = expiredChangeNotificationRegistrations.Length < _batchSize;
                }
            });
        }

        private DateTime CalculateExpirationTime()
        {
            // With an expiry of seven days, a run at noon UTC yields noon UTC seven days earlier.
            // Registrations modified before that instant count as expired.
            return DateTime.UtcNow - _expirationTime;
        }

        private void TraceLogPurging(int deletedRegistrations, string serializedRegistrations)
        {
            // Returns early so the message text is never built while tracing is off.
            if(!_traceLogger.IsActive(TraceLogFacility.BackgroundWork))
            {
                return;
            }

            _traceLogger.Info(_log, TraceLogFacility.BackgroundWork, deletedRegistrations > 0 ? Format.AsInvariant($"Deleted {deletedRegistrations} expired message queue change notification registrations: {serializedRegistrations}") : "Maintenance of message queue change notification registrations did not result in any deleted registrations");
        }

        private static string Serialize<T>(T obj)
        {
            return ContentTypeSerializers.JSON.Serialize(obj, _serializerSettings);
        }
    }
}
