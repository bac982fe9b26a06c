/*
 * Creates and removes professional and analyzer license assignments through the license service,
 * then trims the caller's list down to the users the service actually processed. Each public
 * overload maps its items to request entries, using a subject from GetUserName and a type string.
 * It then calls a shared inner method and removes the items whose subject is missing from the
 * successful results. The inner methods treat an error or a non-OK overall status as failure, and
 * in that case the caller's list is left untouched. Otherwise they log subjects missing from the
 * reply and per-item failures in batches, and return the successful entries. TriggerFullSync just
 * forwards the call and logs on error.
 */
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Format = Garvovex.Sense.ExtendedFramework.Extensions.Format;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseServiceAssignmentClient : ILicenseServiceAssignmentClient
    {
        /// <summary>
        /// This is the batch size for LogMessage. It caps how many subjects are joined into one log
        /// entry.
        /// </summary>
        private const int MAX_SUBJECTS_PER_LOG_ROW = 50;

        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        private readonly ILicenseServiceClient _licenseServiceClient;
        private readonly IQSLog _log;

        /// <summary>
        /// These per-item statuses count as a successful add: Created, or OK.
        /// </summary>
        private readonly HttpStatusCode[] _addAssignmentsSuccessfulCodes = { HttpStatusCode.Created, HttpStatusCode.OK };
        /// <summary>
        /// For deletes, NotFound also counts as success, so a subject that was already unassigned
        /// stays in the caller's list as deleted.
        /// </summary>
        private readonly HttpStatusCode[] _deleteAssignmentsSuccessfulCodes = { HttpStatusCode.OK, HttpStatusCode.NotFound };

        public LicenseServiceAssignmentClient(ILicenseServiceClient licenseServiceClient, IQSLogManager logManager)
        {
            _licenseServiceClient = licenseServiceClient;
            _log = logManager.GetLogger(Facility.Service, _declaringType);
        }

        /// <summary>
        /// The list is changed in place. On a false return it is left as passed in, and on true
        /// only the successfully added items remain.
        /// </summary>
        public bool AddAssignments(ref List<LicenseProfessionalAccessType> items)
        {
            var mappedAssignments = items
                .Select(
                    item => new LicenseAssignmentInRequest
                    {
                        Subject = GetUserName(item.User),
                        Type = "professional"
                    }).ToList();


            var result = InnerAddAssignment(mappedAssignments, out var addedAssignments);
            
            if (!result)
            {
                return false;
            }
            
            // This match uses default, case-sensitive string equality, while the missing-subject
            // check in InnerAddAssignment ignores case. So an item whose subject comes back in a
            // different case is removed here.
            items.RemoveAll(item => !addedAssignments.Select(assignment => assignment.Subject).Contains(GetUserName(item.User)));

            return true;
        }

        /// <summary>
        /// This overload mirrors the professional one, but sends the type "analyzer".
        /// </summary>
        public bool AddAssignments(ref List<LicenseAnalyzerAccessType> items)
        {
            var mappedAssignments = items
                .Select(
                    item => new LicenseAssignmentInRequest
                    {
                        Subject = GetUserName(item.User),
                        Type = "analyzer"
                    }).ToList();

            var result = InnerAddAssignment(mappedAssignments, out var addedAssignments);

            if (!result)
            {
                return false;
            }

            items.RemoveAll(item => !addedAssignments.Select(assignment => assignment.Subject).Contains(GetUserName(item.User)));

            return true;
        }

        private bool InnerAddAssignment(IList<LicenseAssignmentInRequest> assignments, out List<LicenseAssignment> addedAssignments)
        {
            // All assignments go to the service in a single request.
            var addAssignmentsRes = _licenseServiceClient.PostAssignments(assignments.ToArray());

            // The out list is assigned before the status check, so callers always get a non-null
            // list, which is empty on failure.
            addedAssignments = new List<LicenseAssignment>();

            // The overall status must be exactly OK. A top-level Created counts as failure, even
            // though Created is accepted for individual items.
            if (addAssignmentsRes.Error != null || addAssignmentsRes.StatusCode != HttpStatusCode.OK)
            {
                _log.Error(Format.AsInvariant($"There was an error adding assignments {addAssignmentsRes.Verb} {addAssignmentsRes.Path} StatusCode: {addAssignmentsRes.StatusCode} Response: {addAssignmentsRes.ResponseString}."), addAssignmentsRes.Error);
                return false;
            }

            var allAddedAssignments = addAssignmentsRes.Response;

            // Subjects that were sent but not echoed back are found with a case-insensitive match.
            // They are logged as errors, but this does not make the call fail.
            var missingSubjects = assignments.Where(assignment => !allAddedAssignments.Select(added => added.Subject).Contains(assignment.Subject, StringComparer.OrdinalIgnoreCase)).ToList();

            if (missingSubjects.Any())
            {
                this.LogMessage(
                    Format.AsInvariant($"Some users are missing from the response from the License Service {addAssignmentsRes.Verb} {addAssignmentsRes.Path}. Missing subject(s):"),
                    missingSubjects.Select(assignment => assignment.Subject),
                    message => _log.Error((object)message)
                );
            }

            // IndexOf returns -1 when an item's status is not in the success list. Those items are
            // logged at Info level.
            var notAddedAssignments = allAddedAssignments.Where(
                addedAssignment => Array.IndexOf(_addAssignmentsSuccessfulCodes, addedAssignment.GetStatusCode()) == -1)
                .ToList();

            if (notAddedAssignments.Any())
            {
                this.LogMessage(
                    Format.AsInvariant($"Some assignments could not be created {addAssignmentsRes.Verb} {addAssignmentsRes.Path}"),
                    notAddedAssignments.Select(item => Format.AsInvariant($"user: {item.Subject} status: {item.Status}")),
                    message => _log.Info((object)message)
                );
            }

            // This keeps only the entries whose per-item status is a success code. The caller's
            // list is later trimmed to exactly these subjects.
            addedAssignments = allAddedAssignments.Where(added => _addAssignmentsSuccessfulCodes.Contains(added.GetStatusCode())).ToList();

            return true;
        }

        /// <summary>
        /// Uses the UserName() form when the user has a directory other than "unknown" (compared in
        /// any case), and otherwise falls back to UserId. For example, directory "UNKNOWN" gives
        /// UserId.
        /// </summary>
        private string GetUserName(User user) =>
            !string.IsNullOrEmpty(user.UserDirectory) && user.UserDirectory.ToLowerInvariant() != "unknown"
                ? user.UserName()
                : user.UserId;

        /// <summary>
        /// Items with a null User are neither sent nor removed. If no item has a User, the method
        /// returns true without calling the service.
        /// </summary>
        public bool DeleteAssignments(ref List<LicenseProfessionalAccessType> items)
        {
            var assignmentsToDelete = items.Where(x => x.User != null).ToList();
            if (!assignmentsToDelete.Any()) return true;
            var mappedAssignments = assignmentsToDelete
                .Select(
                    item => new LicenseAssignmentInRequest
                    {
                        Subject = GetUserName(item.User),
                        Type = "professional"
                    }).ToList();

            var result = InnerDeleteAssignments(mappedAssignments, out var deletedAssignments);

            if (!result)
            {
                return false;
            }

            var deletedSubjects = deletedAssignments.Select(assignment => assignment.Subject).ToList();

            // The null-User check keeps unsent items in the list and avoids calling GetUserName on
            // null.
            items.RemoveAll(item => item.User != null && !deletedSubjects.Contains(GetUserName(item.User)));

            return true;
        }

        /// <summary>
        /// This overload mirrors the professional delete, but sends the type "analyzer".
        /// </summary>
        public bool DeleteAssignments(ref List<LicenseAnalyzerAccessType> items)
        {
            var assignmentsToDelete = items.Where(x => x.User != null).ToList();
            if (!assignmentsToDelete.Any()) return true;

            var mappedAssignments = assignmentsToDelete
                .Select(
                    item => new LicenseAssignmentInRequest
                    {
                        Subject = GetUserName(item.User),
                        Type = "analyzer"
                    }).ToList();

            var result = InnerDeleteAssignments(mappedAssignments, out var deletedAssignments);

            if (!result)
            {
                return false;
            }

            var deletedSubjects = deletedAssignments.Select(assignment => assignment.Subject).ToList();

            items.RemoveAll(item => item.User != null && !deletedSubjects.Contains(GetUserName(item.User)));

            return true;
        }

        /// <summary>
        /// This follows the same steps as InnerAddAssignment, but uses the delete endpoint and the
        /// delete success codes.
        /// </summary>
        private bool InnerDeleteAssignments(IList<LicenseAssignmentInRequest> assignments, out List<LicenseAssignment> deletedAssignments)
        {
            var deleteAssignmentsRes = _licenseServiceClient.DeleteAssignments(assignments.ToArray());

            deletedAssignments = new List<LicenseAssignment>();

            // As with adds, anything other than an exact OK overall status, or a set Error, counts
            // as failure and produces an empty out list.
            if (deleteAssignmentsRes.Error != null || deleteAssignmentsRes.StatusCode != HttpStatusCode.OK)
            {
                _log.Error(Format.AsInvariant($"There was an error deleting assignments {deleteAssignmentsRes.Verb} {deleteAssignmentsRes.Path} StatusCode: {deleteAssignmentsRes.StatusCode} Response: {deleteAssignmentsRes.ResponseString}."), deleteAssignmentsRes.Error);
                return false;
            }

            var allDeletedAssignments = deleteAssignmentsRes.Response;

            var missingSubjects = assignments.Where(assignment => !allDeletedAssignments.Select(deleted => deleted.Subject).Contains(assignment.Subject, StringComparer.OrdinalIgnoreCase)).ToList();

            if (missingSubjects.Any())
            {
                this.LogMessage(
                    Format.AsInvariant($"Some users are missing from the response from the License Service {deleteAssignmentsRes.Verb} {deleteAssignmentsRes.Path}. Missing subject(s):"),
                    missingSubjects.Select(assignment => assignment.Subject),
                    message => _log.Error((object)message)
                );
            }

            var notDeletedAssignments = allDeletedAssignments.Where(
                deleted => Array.IndexOf(_deleteAssignmentsSuccessfulCodes, deleted.GetStatusCode()) == -1)
                .ToList();

            if (notDeletedAssignments.Any())
            {
                this.LogMessage(
                    Format.AsInvariant($"Some assignments could not be deleted {deleteAssignmentsRes.Verb} {deleteAssignmentsRes.Path}"),
                    notDeletedAssignments.Select(item => Format.AsInvariant($"user: {item.Subject} status: {item.Status}")),
                    message => _log.Info((object)message)
                );
            }

            deletedAssignments = allDeletedAssignments
                .Where(deleted => _deleteAssignmentsSuccessfulCodes.Contains(deleted.GetStatusCode()))
                .ToList();

            return true;
        }

        /// <summary>
        /// Only Error is checked, so a reply with no exception counts as success whatever its
        /// status code.
        /// </summary>
        public bool TriggerFullSync()
        {
            var triggerRes = _licenseServiceClient.TriggerFullSync();
            if (triggerRes.Error == null) return true;

            _log.Warn(Format.AsInvariant($"There was an error triggering full sync {triggerRes.Verb} {triggerRes.Path} StatusCode: {triggerRes.StatusCode} Response: {triggerRes.ResponseString}."), triggerRes.Error);
            return false;
        }

        /// <summary>
        /// Splits the items into groups of at most MAX_SUBJECTS_PER_LOG_ROW and writes one log
        /// entry per group, each prefixed with the message. For example, 120 subjects give three
        /// entries of 50, 50 and 20.
        /// </summary>
        private void LogMessage(string message, IEnumerable<string> listToAppend, Action<string> logAction)
        {
            foreach (var chunk in listToAppend.Chunk(MAX_SUBJECTS_PER_LOG_ROW))
            {
                logAction(Format.AsInvariant($"{message} {string.Join(", ", chunk)}"));
            }
        }
    }
}
