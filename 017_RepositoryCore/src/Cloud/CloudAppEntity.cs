/*
 * JSON shape of a cloud app: a cloud-assigned id that is left out when null, a title, and the
 * local source it came from.
 */
using System.Runtime.Serialization;

namespace Repository.Core.Cloud
{
    [DataContract]
    public class CloudAppEntity
    {
        [DataMember(Name = "id", IsRequired = false, EmitDefaultValue = false)]
        public string Id;

        [DataMember(Name = "title", IsRequired = true)]
        public string Title;

        [DataMember(Name = "source", IsRequired = true)]
        public CloudSourceInfoEntity Source;
    }
}
