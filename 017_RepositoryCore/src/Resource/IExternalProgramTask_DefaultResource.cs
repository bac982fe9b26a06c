using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default operations available for type ExternalProgramTask
    /// </summary>
    public interface IExternalProgramTask_DefaultResource
    {
        /// <summary>
        /// Get default
        /// </summary>
        /// <param name="listEntries">List entries</param>
        /// <returns>ExternalProgramTask</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/externalprogramtask?listentries={listEntries}", Public = true,
            ID = "9cb9f867-8628-bda4-1b62-72fcd72646a2")]
        ExternalProgramTask GetDefault(bool listEntries = true);
    }
}
