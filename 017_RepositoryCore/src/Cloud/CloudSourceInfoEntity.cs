/*
 * Links a cloud app to its local app Guid and to the central node's server Guid.
 */
using System;
using System.Runtime.Serialization;

namespace Repository.Core.Cloud
{
    [DataContract]
    public class CloudSourceInfoEntity
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id;

        [DataMember(Name = "serverID", IsRequired = true)]
        public Guid ServerId;
    }
}
