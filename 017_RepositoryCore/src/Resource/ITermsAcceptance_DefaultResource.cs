using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Specialized Repository Resource API interface for "termsacceptance_UxDefaultResource".
    /// </summary>
    public interface ITermsAcceptance_DefaultResource
    {
        /// <summary>
        /// Gets a TermsAcceptance with default settings for attributes.
        /// </summary>
        /// <param name="listEntries">Populate Entries collection</param>
        /// <returns>Entity with default settings and populated Entries collection</returns>
        [RESTMethod(
            URITemplate = "/termsacceptance?listentries={listEntries}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "aea59b78-a72e-19ea-539f-222e7a7099f9")]
        TermsAcceptance GetDefault(bool listEntries = true);
    }
}
