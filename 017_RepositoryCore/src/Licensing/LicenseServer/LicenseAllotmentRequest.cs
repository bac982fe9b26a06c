/*
 * Data contract for asking the license service for an allotment. It carries a subject and the
 * allotment names being requested, serialized under lowercase member names.
 */
using System.Runtime.Serialization;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseAllotmentRequest
    {
        [DataMember(Name = "subject")]
        public string Subject
        {
            get; set;
        }

        [DataMember(Name ="requests")]
        public string[] Requests
        {
            get; set;
        }
    }
}
