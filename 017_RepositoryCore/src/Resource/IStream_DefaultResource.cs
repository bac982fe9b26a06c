using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default template for Stream. It is told apart from the GET list on "/stream" only by the
    /// "listentries" query name, and it defaults to true; pass false to skip loading related
    /// entries.
    /// </summary>
    public interface IStream_DefaultResource
    {
        /// <summary>
        /// Gets a default template for a <see cref="Stream"/>.
        /// </summary>
        /// <param name="listEntries">
        /// Will include related entries populated. Defaults to true. Use false to not include related entries that can be a massive job for database operations.
        /// </param>
        /// <returns>
        /// The Stream prepopulated, but generally still as an empty object.
        /// </returns>
        [RESTMethod(URITemplate = "/stream?listentries={listEntries}", Method = HTTPMethod.GET, Public = true, ID = "589fe72e-2d2a-8c1a-f1cd-9e5f464a50df")]
        Stream GetDefault(bool listEntries = true);
    }
}
