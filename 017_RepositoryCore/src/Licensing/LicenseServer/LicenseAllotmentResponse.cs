/*
 * Data contract for the license service's allotment reply. TryGetPrioritizedAllotment requires
 * Usage and Provision, and reads Duration only for time-based analyzer allotments.
 */
using System.Runtime.Serialization;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseAllotmentResponse
    {
        [DataMember(Name = "usage")]
        public string Usage { get; set; }

        [DataMember(Name = "duration")]
        public string Duration { get; set; }

        [DataMember(Name = "provision")]
        public Provision Provision { get; set; }
    }
}
