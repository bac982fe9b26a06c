/*
 * Holds the access type text from an allotment reply, which TryGetPrioritizedAllotment parses into
 * Allotment ignoring case.
 */
using System.Runtime.Serialization;

namespace Repository.Core.Licensing.LicenseServer
{
    public class Provision
    {
        [DataMember(Name = "accessType")]
        public string AccessType { get; set; }
    }
}
