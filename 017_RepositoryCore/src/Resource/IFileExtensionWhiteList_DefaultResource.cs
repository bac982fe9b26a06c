using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default operations available for type FileExtensionWhiteList
    /// </summary>
    public interface IFileExtensionWhiteList_DefaultResource
    {
        /// <summary>
        /// Get default
        /// </summary>
        /// <param name="listEntries">List entries</param>
        /// <returns>FileExtensionWhiteList</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/fileextensionwhitelist?listentries={listEntries}", Public = true,
            ID = "dfff6e0f-1676-ca42-185d-a65a4815f41a")]
        FileExtensionWhiteList GetDefault(bool listEntries = true);
    }
}
