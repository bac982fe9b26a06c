using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Resource for the repository service node that is handling the request.
    /// </summary>
    public interface IRepositoryServiceResource
    {
        /// <summary>
        /// Returns a reference to this service.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.GET, "/local", Public = true, ID = "1db4e9fa-989a-44fe-9b08-62740f0e4d01")]
        RepositoryService GetLocal();
    }
}
