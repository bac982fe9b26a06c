using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Specialized Repository Resource API interface for "userdirectory_UxDefaultResource".
    /// </summary>
    public interface IUserDirectory_DefaultResource
    {
        /// <summary>
        /// Get a UserDirectory with default settings for attributes.
        /// </summary>
        /// <param name="listEntries">Populate Entries collection</param>
        /// <returns>Entity with default settings and populated Entries collection</returns>
        [RESTMethod(
            URITemplate = "/userdirectory?listentries={listEntries}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "e493810e-a835-f33e-3bf2-6d465a32bac4")]
        UserDirectory GetDefault(bool listEntries = true);
    }
}
