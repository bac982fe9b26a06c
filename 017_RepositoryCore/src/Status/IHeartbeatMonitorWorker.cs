/*
 * Declares heartbeat monitoring driven by an integer failover timeout passed on each call; the
 * signature does not fix its unit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Failover;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Status
{
    public interface IHeartbeatMonitorWorker
    {
        void MonitorHeartbeat(int failoverTimeout);
    }
}
