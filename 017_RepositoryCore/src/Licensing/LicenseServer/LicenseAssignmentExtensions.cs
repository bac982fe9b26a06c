/*
 * Casts an assignment's integer Status to HttpStatusCode: 201 becomes Created, and a number with
 * no named member stays an unnamed value.
 */
using System.Net;

namespace Repository.Core.Licensing.LicenseServer
{
    public static class LicenseAssignmentExtensions
    {
        public static HttpStatusCode GetStatusCode(this LicenseAssignment assignment)
        {
            return (HttpStatusCode) assignment.Status;
        }
    }
}
