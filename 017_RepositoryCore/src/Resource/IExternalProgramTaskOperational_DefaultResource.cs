using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default operations available for type ExternalProgramTaskOperational
    /// </summary>
    public interface IExternalProgramTaskOperational_DefaultResource
    {
        /// <summary>
        /// Get default
        /// </summary>
        /// <param name="listEntries">List entries</param>
        /// <returns>ExternalProgramTaskOperational</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/externalprogramtaskoperational?listentries={listEntries}", Public = true,
            ID = "078715e6-2d8e-4235-06e7-b67559db27a9")]
        ExternalProgramTaskOperational GetDefault(bool listEntries = true);
    }
}
