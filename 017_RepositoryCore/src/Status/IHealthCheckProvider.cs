/*
 * Declares a single parameterless Execute; the health check's outcome is not returned to the
 * caller.
 */
using System;
using System.Net;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Database;
using Repository.Domain.Model;

namespace Repository.Core.Status
{
    public interface IHealthCheckProvider
    {
        void Execute();
    }
}
