/*
 * Declares the license service calls, each wrapping its payload in LicenseClientResponse:
 * overview, get and set license, prioritized allotments for a user, assignment reads by skip, take
 * and type, assignment post and delete, and a full-sync trigger.
 */
using Repository.Domain.Model;

namespace Repository.Core.Licensing.LicenseServer
{
    public interface ILicenseServiceClient
    {
        LicenseClientResponse<LicenseOverview> GetOverview();
        LicenseClientResponse<LicenseDefinition> GetLicense();
        LicenseClientResponse<LicenseDefinition> SetLicense(string key);

        /// <summary>
        /// allotmentNames is params, so names can be passed one by one, and leaving them out passes
        /// an empty array.
        /// </summary>
        LicenseClientResponse<LicenseAllotmentResponse> GetPrioritizedAllotments(User user, params string[] allotmentNames);

        LicenseClientResponse<LicenseAssignmentResponse> GetAssignments(int skip, int take, string type);
        LicenseClientResponse<LicenseAssignment[]> PostAssignments(LicenseAssignmentInRequest[] assignments);
        LicenseClientResponse<LicenseAssignment[]> DeleteAssignments(LicenseAssignmentInRequest[] assignments);

        LicenseClientResponse<string> TriggerFullSync();
    }
}
