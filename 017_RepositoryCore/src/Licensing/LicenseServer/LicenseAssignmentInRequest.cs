/*
 * Assignment entry for requests; it adds a "type" member next to the inherited status and subject.
 */
using System.Runtime.Serialization;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseAssignmentInRequest : LicenseAssignment
    {
        [DataMember(Name = "type")] public string Type { get; set; }
    }
}
