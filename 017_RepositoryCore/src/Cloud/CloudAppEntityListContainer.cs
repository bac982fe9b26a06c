/*
 * Envelope whose "data" member holds the app list that GetApps deserializes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Repository.Core.Cloud
{
    [DataContract]
    public class CloudAppEntityListContainer
    {
        [DataMember(Name = "data", IsRequired = true, EmitDefaultValue = false)]
        public IList<CloudAppEntity> Data;

    }
}
