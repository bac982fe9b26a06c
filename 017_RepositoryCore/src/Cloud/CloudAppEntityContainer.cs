/*
 * Envelope whose "data" member holds the single app that CreateApp parses from the response.
 */
using System.Runtime.Serialization;

namespace Repository.Core.Cloud
{
    [DataContract]
    public class CloudAppEntityContainer
    {
        [DataMember(Name = "data", IsRequired = true, EmitDefaultValue = false)]
        public CloudAppEntity Data;
    }
}
