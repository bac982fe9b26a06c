/*
 * Sends access types that the license service did not assign, in batches, and stores its answer;
 * both push methods follow the same steps. Inside one transaction a method selects up to batchSize
 * rows that the license service did not assign and that are not quarantined. It sends them through
 * AddAssignments, which narrows the list by ref to the accepted rows, and marks those rows as
 * assigned by the license service. It logs and deletes the rest. Each selected row thus leaves the
 * filter, so the next call moves on. A method returns the selected count, 0 when none remain, or
 * -1 when any step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Licensing.LicenseServer
{
    public class AccessTypePusherAction : IAccessTypePusherAction
    {
        /// <summary>
        /// Users named per log line: 250 rejected users give three Info lines holding 100, 100 and
        /// 50 names.
        /// </summary>
        private const int REJECTED_ACCESS_TYPE_PER_LOG_ROW = 100;

        private readonly IModelRepository<LicenseProfessionalAccessType> _professionalRepository;
        private readonly IModelRepository<LicenseAnalyzerAccessType> _analyzerRepository;
        private readonly IAccessTypeServiceAssigner _accessTypeServiceAssigner;
        private readonly ILicenseServiceAssignmentClient _assignmentClient;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IQSLog _systemLog;

        public AccessTypePusherAction(
            IModelRepository<LicenseProfessionalAccessType> professionalRepository,
            IModelRepository<LicenseAnalyzerAccessType> analyzerRepository,
            IAccessTypeServiceAssigner accessTypeServiceAssigner,
            ILicenseServiceAssignmentClient assignmentClient,
            ITransactionUtility transactionUtility,
            IQSLogManager logManager)
        {
            _professionalRepository = professionalRepository;
            _analyzerRepository = analyzerRepository;
            _accessTypeServiceAssigner = accessTypeServiceAssigner;
            _assignmentClient = assignmentClient;
            _transactionUtility = transactionUtility;
            _systemLog = logManager.GetLogger(Facility.BackgroundWork, GetType());
        }

        public int PushProfessionalAccessTypes(int batchSize)
        {
            // Stays -1 if RunInTransaction throws before the delegate sets a value;
            // AccessTypePusher reads a negative value as failure.
            var pushedItems = -1;

            try
            {
                _transactionUtility.RunInTransaction(
                    () =>
                    {
                        // Both conditions are needed: without the service check, rows already
                        // pushed would be sent again; without the quarantine check, quarantined
                        // rows would be pushed.
                        var accessTypes = _professionalRepository
                            .GetAll(
                                accessType =>
                                    accessType.AssignedByService != AccessTypeAssignmentService.GarvovexLicenseService &&
                                    !accessType.Quarantined)
                            .Take(batchSize).ToList();

                        // 0 is below any positive batch size, which tells the caller that this
                        // type is done.
                        if (!accessTypes.Any())
                        {
                            pushedItems = 0;
                            return;
                        }

                        // A separate list is passed by ref because AddAssignments may change it,
                        // while accessTypes keeps every selected row for the comparison below.
                        var accessTypesToAdd = new List<LicenseProfessionalAccessType>();
                        accessTypesToAdd.AddRange(accessTypes);
                        // False turns into an exception, which is caught below and yields -1;
                        // nothing is marked or deleted in that case.
                        if (!_assignmentClient.AddAssignments(ref accessTypesToAdd))
                        {
                            throw new Exception("Failed to push professional access types to license service.");
                        }

                        _accessTypeServiceAssigner.UpdateProfessionalAccessTypes(accessTypesToAdd,
                            AccessTypeAssignmentService.GarvovexLicenseService);

                        // Rejected means selected but not returned as accepted, matched by the
                        // entity's equality. With 5 selected and 3 accepted, 2 are logged and
                        // deleted.
                        var rejectedAccessTypes = accessTypes.Where(accessType => !accessTypesToAdd.Contains(accessType)).ToList();
                        if (rejectedAccessTypes.Any())
                        {
                            LogRejectedAccessTypes(rejectedAccessTypes.Select(accessType => accessType.User).ToList(), "Professional access");
                            _professionalRepository.DeleteMany(rejectedAccessTypes);
                        }
                        
                        // The count includes rejected rows, so a full batch with rejections still
                        // reports a full batch and the caller keeps going.
                        pushedItems = accessTypes.Count;
                    });
            }
            catch (Exception e)
            {
                _systemLog.Error("There was an error trying to push access types to the License service", e);
            }

            return pushedItems;
        }

        /// <summary>
        /// Does the same as PushProfessionalAccessTypes, but for analyzer rows and with the
        /// analyzer repository and update call.
        /// </summary>
        public int PushAnalyzerAccessTypes(int batchSize)
        {
            var pushedItems = -1;

            try
            {
                _transactionUtility.RunInTransaction(
                    () =>
                    {
                        var accessTypes = _analyzerRepository
                            .GetAll(
                                accessType =>
                                    accessType.AssignedByService != AccessTypeAssignmentService.GarvovexLicenseService &&
                                    !accessType.Quarantined)
                            .Take(batchSize).ToList();

                        if (!accessTypes.Any())
                        {
                            pushedItems = 0;
                            return;
                        }

                        var accessTypesToAdd = new List<LicenseAnalyzerAccessType>();
                        accessTypesToAdd.AddRange(accessTypes);
                        if (!_assignmentClient.AddAssignments(ref accessTypesToAdd))
                        {
                            throw new Exception("Failed to push analyzer access types to license service.");
                        }

                        _accessTypeServiceAssigner.UpdateAnalyzerAccessTypes(accessTypesToAdd,
                            AccessTypeAssignmentService.GarvovexLicenseService);

                        var rejectedAccessTypes = accessTypes.Where(accessType => !accessTypesToAdd.Contains(accessType)).ToList();
                        if (rejectedAccessTypes.Any())
                        {
                            LogRejectedAccessTypes(rejectedAccessTypes.Select(accessType => accessType.User).ToList(), "Analyzer access");
                            _analyzerRepository.DeleteMany(rejectedAccessTypes);
                        }

                        pushedItems = accessTypes.Count;
                    });
            }
            catch (Exception e)
            {
                _systemLog.Error("There was an error trying to push access types to the License service", e);
            }

            return pushedItems;
        }

        /// <summary>
        /// Writes the user names in chunks of REJECTED_ACCESS_TYPE_PER_LOG_ROW, one Info line per
        /// chunk, using the given type name as the label.
        /// </summary>
        private void LogRejectedAccessTypes(IEnumerable<User> rejectedUsers, string accessTypeName)
        {
            foreach (var rejectedUserChunk in rejectedUsers.Chunk(REJECTED_ACCESS_TYPE_PER_LOG_ROW))
            {
                _systemLog.Info(
                    Format.AsInvariant(
                        $"{accessTypeName} types was rejected by the license service and removed from the system for user(s): {string.Join(", ", rejectedUserChunk.Select(user => user.UserName()))}"));
            }
        }
    }
}
