using System.Linq;
using Repository.Domain.Model;


namespace Repository.Core.Util
{
    public static class ServerNodeConfigurationExtensions
    {
        /// <summary>
        /// Returns true if the server node configuration has the supplied role.
        /// </summary>
        public static bool HasRole(this ServerNodeConfiguration serverNodeConfiguration, DefinitionEnum role)
        {
            // A null configuration or null role list yields false instead of throwing.
            return serverNodeConfiguration?.Roles?.Any(r => r.Definition == role) == true;
        }
    }
}
