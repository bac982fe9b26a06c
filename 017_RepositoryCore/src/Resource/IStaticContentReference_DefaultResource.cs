using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default template for StaticContentReference. It shares "/staticcontentreference" with the
    /// list GET and is told apart only by the "listentries" query name. It defaults to true, so
    /// passing false skips loading related entries.
    /// </summary>
    public interface IStaticContentReference_DefaultResource
    {
        /// <summary>
        /// Gets a default template for a <see cref="StaticContentReference"/>.
        /// </summary>
        /// <param name="listEntries">
        /// Will include related entries populated. Defaults to true. Use false to not include related entries that can be a massive job for database operations.
        /// </param>
        /// <returns>
        /// The StaticContentReference prepopulated, but generally still as an empty object.
        /// </returns>
        [RESTMethod(URITemplate = "/staticcontentreference?listentries={listEntries}", Method = HTTPMethod.GET, Public = true, ID = "d0775df8-ccaf-f5be-9b68-596b683e6401")]
        StaticContentReference GetDefault(bool listEntries = true);
    }
}
