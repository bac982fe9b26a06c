/*
 * Declares one void operation, Transfer, keyed by the Guid of a server node configuration, so
 * callers get no result back.
 */
using System;
using System.Linq;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Core.Exceptions;

namespace Repository.Core.ServerNodes
{
    public interface ISchedulerTypeTransferer
    {
        void Transfer(Guid serverNodeConfigurationId);
    }
}
