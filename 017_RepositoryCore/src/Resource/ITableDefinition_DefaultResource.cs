using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Returns a template table definition for callers that build table requests.
    /// </summary>
    public interface ITableDefinition_DefaultResource
    {
        /// <summary>
        /// listEntries defaults to true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/tabledefinition?listentries={listEntries}", Public = true, ID = "7ec18b60-2fcb-268b-4be8-850e638739a9")]
        TableDefinition GetDefault(bool listEntries = true);
    }
}
