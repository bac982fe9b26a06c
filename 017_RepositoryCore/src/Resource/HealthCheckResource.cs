/*
 * Health endpoint hosted on every server type: each call runs the health check provider and
 * returns an empty string, and any exception from the provider reaches the caller.
 */
using Newtonsoft.Json;
using Repository.Core.Status;
using Repository.Domain;
using Repository.Domain.Attributes;
using System.Runtime.Caching;

namespace Repository.Core.Resource
{
    [Resource(HostInServerTypes = RepositoryConstants.ServerPermissions.ALL)]
    internal class HealthCheckResource : IHealthCheckResource
    {
        private readonly IHealthCheckProvider _healthCheckProvider;

        public HealthCheckResource(IHealthCheckProvider healthCheckProvider)
        {
            _healthCheckProvider = healthCheckProvider;
        }

        public string GetHealth()
        {
            _healthCheckProvider.Execute();
            return string.Empty;
        }
    }
}
