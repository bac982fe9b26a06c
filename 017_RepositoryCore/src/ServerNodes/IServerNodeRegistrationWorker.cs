/*
 * Declares an asynchronous send of the server node configuration to the remote node with the given
 * Guid. The returned Task carries no value, so completion and failure show only when it is
 * awaited.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Common;
using Repository.Domain.Model;

namespace Repository.Core.ServerNodes
{
    public interface IServerNodeRegistrationWorker
    {
        Task SendServerNodeConfigurationAsync(Guid remoteNodeID);
    }
}
