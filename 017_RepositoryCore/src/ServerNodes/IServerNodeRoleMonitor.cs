/*
 * Declares a monitor with a start and stop lifecycle. Neither call takes arguments or returns
 * anything, so all state lives in the implementation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Repository.Notification;
using Repository.Core.Seeding;
using Repository.Core.Security;
using Repository.Core.Users;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.ServerNodes
{
    public interface IServerNodeRoleMonitor
    {
        void Start();
        void Stop();
    }
}
