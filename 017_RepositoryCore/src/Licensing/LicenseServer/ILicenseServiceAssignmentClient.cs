/*
 * Declares add and delete of professional or analyzer assignments plus a full-sync trigger; the
 * lists are passed by ref, so an implementation may replace the caller's list.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.LicenseServer
{
    public interface ILicenseServiceAssignmentClient
    {
        bool AddAssignments(ref List<LicenseProfessionalAccessType> items);
        bool AddAssignments(ref List<LicenseAnalyzerAccessType> items);

        bool DeleteAssignments(ref List<LicenseProfessionalAccessType> items);
        bool DeleteAssignments(ref List<LicenseAnalyzerAccessType> items);

        bool TriggerFullSync();
    }
}
