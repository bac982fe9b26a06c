using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Specialized Repository Resource API interface for "usersynctaskoperational_UxDefaultResource".
    /// </summary>
    public interface IUserSyncTaskOperational_DefaultResource
    {
        /// <summary>
        /// Get a UserSyncTaskOperational with default settings for attributes.
        /// </summary>
        /// <param name="listEntries">Populate Entries collection</param>
        /// <returns>Entity with default settings and populated Entries collection</returns>
        [RESTMethod(
            URITemplate = "/usersynctaskoperational?listentries={listEntries}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "afdcfe0c-813a-ca21-f8c7-b7a136987a0a")]
        UserSyncTaskOperational GetDefault(bool listEntries = true);
    }
}
