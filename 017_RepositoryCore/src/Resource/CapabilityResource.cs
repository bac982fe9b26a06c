using System;

using Garvovex.Sense.Common.Logging;

using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    //  [API]
    //  User: Engine
    //  User: User


    //  API Action: Repository.Application.Capability:GetCapabilities

    /// <summary>
    /// CapabilityResource
    /// </summary>
    internal class CapabilityResource : ICapabilityResource
    {
        private readonly INodeStaticInfo _nodeStaticInfo;
        /// <summary>
        /// CapabilityResource constructor
        /// </summary>
        public CapabilityResource(INodeStaticInfo nodeStaticInfo)
        {
            _nodeStaticInfo = nodeStaticInfo;
        }
        /// <summary>
        /// Get repository capabilities
        /// </summary>
        public RepositoryCapabilities GetCapabilities()
        {
           // HybridCloud in this same object gates stream sync in StreamSyncResource.
           return _nodeStaticInfo.Capabilities;
        }

    }
}
