/*
 * Data shapes for license service assignment replies, with the wire names given by DataMember.
 * Status holds an HTTP status code number, which GetStatusCode converts to HttpStatusCode.
 */
using System.Runtime.Serialization;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseAssignmentResponse
    {
        [DataMember(Name = "assignments")] public LicenseAssignment[] Assignments { get; set; }

        [DataMember(Name = "max")] public int Max { get; set; }
    }

    public class LicenseAssignment
    {
        [DataMember(Name = "status")] public int Status { get; set; }

        [DataMember(Name = "subject")] public string Subject { get; set; }
    }
}
