using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Specialized Repository Resource API interface for "tempcontent_UxDefaultResource".
    /// </summary>
    public interface ITempContent_DefaultResource
    {
        /// <summary>
        /// Get a TempContent with default settings for attributes.
        /// </summary>
        /// <param name="listEntries">Populate Entries collection</param>
        /// <returns>Entity with default settings and populated Entries collection</returns>
        [RESTMethod(
            URITemplate = "/tempcontent?listentries={listEntries}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "de66ccca-d271-3841-adf8-742a346887b7")]
        TempContent GetDefault(bool listEntries = true);
    }
}
