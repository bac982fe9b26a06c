/*
 * Validates the name and host name of a server node configuration and returns nothing.
 */
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface IServerNodeConfigurationResourceSupport
    {
        void ValidateNameAndHostName(ServerNodeConfiguration item);
    }
}
