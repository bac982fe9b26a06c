/*
 * Declares a try-pattern lookup of a PrioritizedAllotment for a user, gated by three flags for
 * professional, analyzer and analyzer-time assignment.
 */
using Repository.Domain.Model;

namespace Repository.Core.Licensing.LicenseServer
{
    public interface ILicenseServiceAllotmentsClient
    {
        bool TryGetPrioritizedAllotment(User currentUser, bool okToAssignProfessional, bool okToAssignAnalyzer,
            bool okToAssignAnalyzerTime, out PrioritizedAllotment assignedAllotment);
    }
}
