/*
 * Mirrors license assignments from the "Licenses" message queue into two repositories of per-user
 * access types, one professional and one analyzer. ProcessMessages first prunes FullSync messages
 * on the queue for the given topics. It then elevates privileges and resolves both repositories in
 * a work scope. It consumes up to MQ_CONSUME_MESSAGE_LIMIT messages in one transaction and
 * completes the consumer. Each message is deserialized by its type: an assignment change adds,
 * updates or deletes one user's access type, while an assignment list upserts each listed user and
 * deletes stored access types for users the list does not cover. The boolean result tells the
 * caller whether another pass should run at once.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;
using Repository.Core.Database;
using Repository.Core.Repository.Common;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Logging;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.LicenseServer
{
    internal class LicenseServiceMqMessageHandler : ILicenseServiceMqMessageHandler
    {
        /// <summary>
        /// Bundles the two repositories resolved by WorkScope.Work in ProcessMessages so they
        /// travel as one argument down to the per-message processors.
        /// </summary>
        private class RepositoryContainer
        {
            public global::Repository.Domain.Repository.Common.IModelRepository<LicenseProfessionalAccessType> Professional { get; set; }
            public global::Repository.Domain.Repository.Common.IModelRepository<LicenseAnalyzerAccessType> Analyzer { get; set; }
        }

        /// <summary>
        /// Passed to Mq.Consume as the message limit for one ProcessMessages call; when a batch
        /// consumed anything the method returns true, so a larger backlog is worked through over
        /// repeated calls.
        /// </summary>
        private const int MQ_CONSUME_MESSAGE_LIMIT = 200;
        /// <summary>
        /// Used only by TraceLogMessage, so enum values such as the message type appear in the
        /// trace as names rather than numbers.
        /// </summary>
        private static readonly Newtonsoft.Json.JsonSerializerSettings _serializerSettings = new Newtonsoft.Json.JsonSerializerSettings
        {
            Converters = new System.Collections.Generic.List<Newtonsoft.Json.JsonConverter>
            {
                new Newtonsoft.Json.Converters.StringEnumConverter()
            }
        };

        public LicenseServiceMqMessageHandler(
        Garvovex.Sense.Logging.IQSLogManager logManager,
        Garvovex.Sense.Common.Logging.ITraceLogger<global::Repository.Domain.Logging.TraceLogFacility> traceLogger,
        global::Repository.Core.Security.IPrivileges privileges,
        Garvovex.Sense.Common.Ioc.IWorkScope workScope,
        global::Repository.Core.Security.UserManagement.IUserContext userContext,
        global::Repository.Core.Repository.Common.ITransactionUtility transactionUtility,
        global::Repository.Core.Database.IMq mq,
        global::Repository.Core.Security.UserManagement.IUserManager userManager)
        {
            TraceLogger = traceLogger;
            Privileges = privileges;
            WorkScope = workScope;
            UserContext = userContext;
            TransactionUtility = transactionUtility;
            Mq = mq;
            UserManager = userManager;

            // Keyed by GetType(), so the system log category follows the runtime type of the
            // instance.
            SystemLog = logManager.GetLogger(Garvovex.Sense.Logging.Facility.StaticConfigured, GetType());
        }

        public Garvovex.Sense.Common.Logging.ITraceLogger<TraceLogFacility> TraceLogger { get; }

        private global::Repository.Core.Security.IPrivileges Privileges { get; }

        private Garvovex.Sense.Common.Ioc.IWorkScope WorkScope { get; }

        private global::Repository.Core.Security.UserManagement.IUserContext UserContext { get; }

        private global::Repository.Core.Repository.Common.ITransactionUtility TransactionUtility { get; }

        private global::Repository.Core.Database.IMq Mq { get; }

        private global::Repository.Core.Security.UserManagement.IUserManager UserManager { get; }

        private Garvovex.Sense.Logging.IQSLog SystemLog { get; }

        /// <summary>
        /// Returns true when at least one message was read or an unexpected exception was logged,
        /// and false on cancellation or an empty queue; LicenseServiceMqMessageMonitor treats true
        /// as a reason to run again immediately.
        /// </summary>
        public async Task<bool> ProcessMessages(string[] mqTopics, CancellationToken token)
        {
            try
            {
                // A token that is already cancelled returns false without touching the queue.
                if (token.IsCancellationRequested)
                {
                    return false;
                }

                return await Task.Run(() =>
                {
                    // Runs before the consumer is opened, so the batch below reads the queue as it
                    // stands after FullSync pruning for these topics.
                    Mq.DeleteAllBeforeLatestOfTopic("Licenses", "Repository", "FullSync", mqTopics);

                    bool messageConsumed = false;

                    // The elevation lasts until the whole work scope, including the transaction,
                    // has finished.
                    using (Privileges.ElevatePrivileges())
                    {
                        // Marks the user context with the LicenseServiceSync system operation; the
                        // same UserContext is handed to WorkScope.Work below.
                        UserContext.SystemOperations.Set(global::Repository.Core.Security.UserManagement.SystemOperations.LicenseServiceSync);

                        WorkScope.Work<
                            global::Repository.Domain.Repository.Common.IModelRepository<global::Repository.Domain.Model.LicenseProfessionalAccessType>,
                            global::Repository.Domain.Repository.Common.IModelRepository<global::Repository.Domain.Model.LicenseAnalyzerAccessType>>
                            ((professionalAccessTypeRepository, analyzerAccessTypeRepository) =>
                        {
                            var repositories = new RepositoryContainer
                            {
                                Professional = professionalAccessTypeRepository,
                                Analyzer = analyzerAccessTypeRepository
                            };

                            // Complete is reached only when ConsumeLicenseServiceMqMessages
                            // returns normally; on cancellation or a processing exception the
                            // consumer is disposed without Complete being called.
                            using (var mqConsumer = Mq.Consume("Licenses", "Repository", MQ_CONSUME_MESSAGE_LIMIT, mqTopics))
                            {
                                messageConsumed = ConsumeLicenseServiceMqMessages(token, mqConsumer, repositories);
                                mqConsumer.Complete();
                            }
                        }, UserContext);
                    }

                    // Holds the value set by the callback; it stays false if the work scope never
                    // ran the consumer.
                    return messageConsumed;
                }, token);
            }
            catch (OperationCanceledException)
            {
                // Covers ThrowIfCancellationRequested inside the transaction and cancellation of
                // Task.Run itself; returning false keeps the monitor from re-signalling itself.
                return false;
            }
            catch (Exception e)
            {
                // Any other failure is logged at Info level and reported as true, so the monitor
                // retries straight away instead of waiting for the next notification or timeout.
                SystemLog.Info("Unhandled exception encountered when processing messages from Licenses service", e);

                return true;
            }
        }

        /// <summary>
        /// Enumerates the consumer inside one RunInTransaction call. Exceptions from the processors
        /// propagate out of it to ProcessMessages. The result is true if any message was
        /// enumerated, even when its type was unknown or its data failed to deserialize.
        /// </summary>
        private bool ConsumeLicenseServiceMqMessages(CancellationToken token, global::Repository.Core.Database.IMqConsumer mqConsumer, RepositoryContainer repositories)
        {
            var messageConsumed = false;

            TransactionUtility.RunInTransaction(() =>
            {
                foreach (var message in mqConsumer)
                {
                    // Checked before each message, so cancellation aborts the transaction body
                    // between messages rather than inside one.
                    token.ThrowIfCancellationRequested();

                    // Set before dispatch, so skipped or unreadable messages still count as
                    // consumed.
                    messageConsumed = true;
                    TraceLogMessage(message);

                    switch (message.MessageType)
                    {
                        case global::Repository.Core.Database.MqMessageType.AssignmentChangeV1:
                            // A deserialization failure is only logged and the message is skipped,
                            // whereas a failure while processing the data is rethrown.
                            if (DeserializeMqMessageData<global::Repository.Core.Database.MqMessageData.AssignmentChange.V1>(message, out var assignmentChange))
                            {
                                ProcessAssignmentChange(assignmentChange, repositories);
                            }

                            break;
                        case global::Repository.Core.Database.MqMessageType.AssignmentListV1:
                            if (DeserializeMqMessageData<global::Repository.Core.Database.MqMessageData.AssignmentList.V1>(message, out var assignmentList))
                            {
                                ProcessAssignmentList(assignmentList, repositories);
                            }

                            break;
                        // Unknown message types are logged and skipped without failing the batch.
                        default:
                            SystemLog.Warn(Garvovex.Sense.ExtendedFramework.Extensions.Format.AsInvariant($"Unknown message type received from licenses service: {message.MessageType}"));

                            break;
                    }
                }
            });

            return messageConsumed;
        }

        /// <summary>
        /// Uses JsonConvert's default settings, not _serializerSettings. It reports true whenever
        /// deserialization does not throw. On any exception it logs the target type and returns
        /// false with data set to default(T).
        /// </summary>
        private bool DeserializeMqMessageData<T>(global::Repository.Core.Database.MqMessage message, out T data)
        {
            try
            {
                data = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(message.Data);

                return true;
            }
            catch (Exception e)
            {
                SystemLog.Warn(Garvovex.Sense.ExtendedFramework.Extensions.Format.AsInvariant($"Failed to deserialize MQ message data into type: {typeof(T).FullName}"), e);
            }

            data = default(T);

            return false;
        }

        /// <summary>
        /// Dispatches first on the exact, case-sensitive Type string and then on ChangeType. Add
        /// and Update both go to the same upsert. Any exception is logged and rethrown, which ends
        /// the current batch and makes ProcessMessages return true.
        /// </summary>
        private void ProcessAssignmentChange(
            global::Repository.Core.Database.MqMessageData.AssignmentChange.V1 assignmentChange,
            RepositoryContainer repositories)
        {
            try
            {
                // A subject that cannot be parsed, or that resolves to an anonymous user, skips
                // the whole change; TryGetOrCreateUser has already logged the reason.
                if (!TryGetOrCreateUser(assignmentChange.Subject, out var user))
                {
                    return;
                }

                switch (assignmentChange.Type)
                {
                    case "professional":
                        switch (assignmentChange.ChangeType)
                        {
                            case global::Repository.Domain.Model.ChangeType.Add:
                            case global::Repository.Domain.Model.ChangeType.Update:
                                AddOrUpdateProfessionalAccessType(user, assignmentChange.Excess, repositories.Professional);

                                break;
                            case global::Repository.Domain.Model.ChangeType.Delete:
                                DeleteProfessionalAccessType(user, repositories.Professional);

                                break;
                            default:
                                SystemLog.Warn(Garvovex.Sense.ExtendedFramework.Extensions.Format.AsInvariant($"Unknown change type received from licenses service: {assignmentChange.ChangeType}"));

                                break;
                        }

                        break;
                    case "analyzer":
                        switch (assignmentChange.ChangeType)
                        {
                            case global::Repository.Domain.Model.ChangeType.Add:
                            case global::Repository.Domain.Model.ChangeType.Update:
                                AddOrUpdateAnalyzerAccessType(user, assignmentChange.Excess, repositories.Analyzer);

                                break;
                            case global::Repository.Domain.Model.ChangeType.Delete:
                                DeleteAnalyzerAccessType(user, repositories.Analyzer);

                                break;
                            default:
                                SystemLog.Warn(Garvovex.Sense.ExtendedFramework.Extensions.Format.AsInvariant($"Unknown change type received from licenses service: {assignmentChange.ChangeType}"));

                                break;
                        }

                        break;
                    default:
                        SystemLog.Warn(Garvovex.Sense.ExtendedFramework.Extensions.Format.AsInvariant($"Unknown assignment type received from licenses service: {assignmentChange.Type}"));

                        break;
                }
            }
            catch (Exception e)
            {
                SystemLog.Warn("Failed to process assignment change from licenses service", e);

                throw;
            }
        }

        /// <summary>
        /// Reconciles both repositories against a complete assignment list. Example: stored
        /// professional entries exist for users A, B and C, and the list has A professional, D
        /// professional and B analyzer. A is updated and D is added. The professional entries of B
        /// and C are deleted, because B appears only as an analyzer. An empty list deletes every
        /// stored entry of both kinds.
        /// </summary>
        private void ProcessAssignmentList(
            global::Repository.Core.Database.MqMessageData.AssignmentList.V1 assignments,
            RepositoryContainer repositories)
        {
            try
            {
                // Snapshots are taken before any upsert, so entries added in the loop below are
                // never candidates for deletion.
                var repositoryProfessionalAccessTypes = repositories.Professional.GetAll().ToList();
                var repositoryAnalyzerAccessTypes = repositories.Analyzer.GetAll().ToList();

                var assignedProfessionalUserIds = new System.Collections.Generic.HashSet<Guid>();
                var assignedAnalyzerUserIds = new System.Collections.Generic.HashSet<Guid>();

                foreach (var assignment in assignments)
                {
                    // A skipped subject is not added to either set, so any access type it already
                    // has is deleted by the sweep below.
                    if (!TryGetOrCreateUser(assignment.Subject, out var user))
                    {
                        continue;
                    }

                    switch (assignment.Type)
                    {
                        case "professional":
                            AddOrUpdateProfessionalAccessType(user, assignment.Excess, repositories.Professional);

                            assignedProfessionalUserIds.Add(user.ID);

                            break;
                        case "analyzer":
                            AddOrUpdateAnalyzerAccessType(user, assignment.Excess, repositories.Analyzer);

                            assignedAnalyzerUserIds.Add(user.ID);

                            break;
                        default:
                            SystemLog.Warn(Garvovex.Sense.ExtendedFramework.Extensions.Format.AsInvariant($"Unknown assignment type received from licenses service: {assignment.Type}"));

                            break;
                    }
                }

                // Remove professional access types of users that no longer have assignments of this type
                repositoryProfessionalAccessTypes.RemoveAll(x => x.User != null && assignedProfessionalUserIds.Contains(x.User.ID));

                // Whatever remains in the snapshot is deleted, including entries whose User is
                // null, because the filter above only keeps those out when a user ID matched.
                repositories.Professional.DeleteMany(repositoryProfessionalAccessTypes);

                // Remove analyzer access types of users that no longer have assignments of this type
                repositoryAnalyzerAccessTypes.RemoveAll(x => x.User != null && assignedAnalyzerUserIds.Contains(x.User.ID));

                repositories.Analyzer.DeleteMany(repositoryAnalyzerAccessTypes);
            }
            catch (Exception e)
            {
                SystemLog.Warn("Failed to process assignment list from licenses service", e);

                throw;
            }
        }

        /// <summary>
        /// Splits the subject on backslashes. "DIR\jdoe" gives directory DIR and id jdoe, and a
        /// bare "jdoe" becomes UNKNOWN\jdoe. "a\b\c" has three parts and "\jdoe" has an empty
        /// directory, so both are rejected with a warning. The method returns true only with a
        /// non-anonymous user from UserManager.GetOrCreate.
        /// </summary>
        private bool TryGetOrCreateUser(string subject, out User user)
        {
            user = null;

            var subjectSplit = subject.Split('\\');

            // The product must always use the same USERDIRECTORY for this to work. The license service
            // only stores the User ID in the subject.
            if (subjectSplit.Length == 1)
            {
                var userId = subjectSplit[0];

                subjectSplit = new string[]
                {
                    "UNKNOWN",
                    userId
                };
            }

            if (subjectSplit.Length != 2
                || string.IsNullOrEmpty(subjectSplit[0])
                || string.IsNullOrEmpty(subjectSplit[1]))
            {
                SystemLog.Warn(Garvovex.Sense.ExtendedFramework.Extensions.Format.AsInvariant($"Expected subject (user) format 'USERDIRECTORY\\userid', received: {subject}"));

                return false;
            }

            // The directory and user id are passed to UserManager.GetOrCreate in that order.
            var u = UserManager.GetOrCreate(subjectSplit[0], subjectSplit[1]);

            // Anonymous users are refused, so no access type is ever stored for them.
            if (u.IsAnonymous())
            {
                SystemLog.Warn("Access types (assignments) not allowed for anonymous users");

                return false;
            }

            user = u;

            return true;
        }

        /// <summary>
        /// When several entries match the user, only the first returned is read, updated or
        /// deleted.
        /// </summary>
        private LicenseProfessionalAccessType GetProfessionalAccessType(User user, global::Repository.Domain.Repository.Common.IModelRepository<LicenseProfessionalAccessType> professional)
        {
            return professional.GetAll(x => x.User.ID == user.ID).FirstOrDefault();
        }

        private LicenseAnalyzerAccessType GetAnalyzerAccessType(User user, global::Repository.Domain.Repository.Common.IModelRepository<LicenseAnalyzerAccessType> analyzer)
        {
            return analyzer.GetAll(x => x.User.ID == user.ID).FirstOrDefault();
        }

        /// <summary>
        /// Creates a new entry when the user has none. It updates an existing entry only when
        /// Excess or AssignedByService differs. Example: a stored entry with Excess false,
        /// AssignedByService LicenseProfessional and Quarantined true is left untouched, still
        /// quarantined, by a message with excess false. A message with excess true updates it and
        /// clears Quarantined.
        /// </summary>
        private void AddOrUpdateProfessionalAccessType(User user, bool excess, global::Repository.Domain.Repository.Common.IModelRepository<LicenseProfessionalAccessType> professional)
        {
            var accessType = GetProfessionalAccessType(user, professional);

            if (null == accessType)
            {
                accessType = new LicenseProfessionalAccessType
                {
                    User = user,
                    Excess = excess,
                    AssignedByService = AccessTypeAssignmentService.LicenseProfessional
                };

                accessType.Identify();

                professional.Add(accessType);
            }
            else if (accessType.Excess != excess
                    || accessType.AssignedByService != AccessTypeAssignmentService.LicenseProfessional)
            {
                accessType.Excess = excess;

                // Assume that incoming access types are new assignments, and hence not quarantined.
                accessType.Quarantined = false;

                accessType.AssignedByService = AccessTypeAssignmentService.LicenseProfessional;

                professional.Update(accessType);
            }
        }

        /// <summary>
        /// Follows the same create-or-update rules as AddOrUpdateProfessionalAccessType, against
        /// the analyzer repository, comparing and writing the same AssignedByService value.
        /// </summary>
        private void AddOrUpdateAnalyzerAccessType(User user, bool excess, global::Repository.Domain.Repository.Common.IModelRepository<LicenseAnalyzerAccessType> analyzer)
        {
            var accessType = GetAnalyzerAccessType(user, analyzer);

            if (null == accessType)
            {
                accessType = new LicenseAnalyzerAccessType
                {
                    User = user,
                    Excess = excess,
                    AssignedByService = AccessTypeAssignmentService.LicenseProfessional,
                };

                accessType.Identify();

                analyzer.Add(accessType);
            }
            else if (accessType.Excess != excess
                    || accessType.AssignedByService != AccessTypeAssignmentService.LicenseProfessional)
            {
                accessType.Excess = excess;

                // Assume that incoming access types are new assignments, and hence not quarantined.
                accessType.Quarantined = false;

                accessType.AssignedByService = AccessTypeAssignmentService.LicenseProfessional;

                analyzer.Update(accessType);
            }
        }

        /// <summary>
        /// Deleting for a user who has no entry does nothing.
        /// </summary>
        private void DeleteProfessionalAccessType(User user, global::Repository.Domain.Repository.Common.IModelRepository<LicenseProfessionalAccessType> professional)
        {
            var accessType = GetProfessionalAccessType(user, professional);

            if (null != accessType)
            {
                professional.DeleteMany(new[] { accessType });
            }
        }

        private void DeleteAnalyzerAccessType(User user, global::Repository.Domain.Repository.Common.IModelRepository<LicenseAnalyzerAccessType> analyzer)
        {
            var accessType = GetAnalyzerAccessType(user, analyzer);

            if (null != accessType)
            {
                analyzer.DeleteMany(new[] { accessType });
            }
        }

        /// <summary>
        /// IsActive is checked first, so the message is serialized only when Mq1 tracing is on.
        /// </summary>
        private void TraceLogMessage(global::Repository.Core.Database.MqMessage message)
        {
            if (!TraceLogger.IsActive(TraceLogFacility.Mq1))
            {
                return;
            }

            TraceLogger.Info(SystemLog, TraceLogFacility.Mq1, "Consuming message " + JsonConvert.SerializeObject(message, _serializerSettings));
        }
    }
}
