/*
 * Declares one public GET endpoint that returns a single LicenseUserAccessGroup.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ILicenseUserAccessGroup_DefaultResource
    {
        /// <summary>
        /// Uses the same GET path as GetAllAsCondensed in the CRUD resource; only the query
        /// parameter names differ.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccessgroup?listentries={listEntries}", Public = true, ID = "6eb11341-20d1-3784-da3f-1c965a9653d8")]
        LicenseUserAccessGroup GetDefault(bool listEntries = true);
    }
}
