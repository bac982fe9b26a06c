/*
 * Declares updates of access types against an AccessTypeAssignmentService, either all at once or
 * for a given sequence of professional or analyzer access types.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.LicenseServer
{
    public interface IAccessTypeServiceAssigner
    {
        void UpdateAllAccessTypes(AccessTypeAssignmentService service);

        void UpdateProfessionalAccessTypes(IEnumerable<LicenseProfessionalAccessType> accessTypes, AccessTypeAssignmentService service);

        void UpdateAnalyzerAccessTypes(IEnumerable<LicenseAnalyzerAccessType> accessTypes, AccessTypeAssignmentService service);
    }
}
