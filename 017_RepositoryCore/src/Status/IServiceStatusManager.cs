/*
 * Declares reading and writing service states per server node and service type. UpdateStatus sets
 * one service of a node configuration, with forceUpdate defaulting to false. GetState reads by
 * node configuration id and type. SetNodeServiceStates applies one state by node id without a
 * type, and ClearCache drops cached states.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;

namespace Repository.Core.Status
{
    public interface IServiceStatusManager
    {
        void ClearCache();
        void UpdateStatus(ServerNodeConfiguration nodeConfiguration, ServiceTypeEnum type, ServiceStateEnum state, bool forceUpdate = false);
        ServiceStateEnum GetState(Guid serverNodeConfigurationId, ServiceTypeEnum type);
        void SetNodeServiceStates(Guid serverNodeConfigurationId, ServiceStateEnum newState);
    }
}
