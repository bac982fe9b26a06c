/*
 * Declares one synchronous liveness check, Alive, so callers get nothing beyond a single true or
 * false flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Communication.Communication.Engine;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;

namespace Repository.Core.Status
{
    public interface IServiceStatusEngine
    {
        bool Alive();
    }
}
