using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default template for SharedContent. Its GET on "/sharedcontent" differs from the list call
    /// in the CRUD contract only by the query name "listentries", so renaming that parameter would
    /// make the two routes overlap. listEntries defaults to true, so a caller who needs no related
    /// entries must pass false to avoid the extra database work.
    /// </summary>
    public interface ISharedContent_DefaultResource
    {
        /// <summary>
        /// Gets a default template for a <see cref="SharedContent"/>.
        /// </summary>
        /// <param name="listEntries">
        /// Will include related entries populated. Defaults to true. Use false to not include related entries that can be a massive job for database operations.
        /// </param>
        /// <returns>
        /// The SharedContent prepopulated, but generally still as an empty object.
        /// </returns>
        [RESTMethod(URITemplate = "/sharedcontent?listentries={listEntries}", Method = HTTPMethod.GET, Public = true, ID = "cce95313-8ca8-1c15-c7a6-45dca7c07727")]
        SharedContent GetDefault(bool listEntries = true);
    }
}
