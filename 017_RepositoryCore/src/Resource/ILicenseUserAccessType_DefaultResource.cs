/*
 * Declares one public GET endpoint that returns a single LicenseUserAccessType; listEntries has a
 * C# default of true.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ILicenseUserAccessType_DefaultResource
    {
        /// <summary>
        /// Shares its GET path with GetAllAsCondensed in the CRUD resource, differing only in query
        /// names.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccesstype?listentries={listEntries}", Public = true, ID = "b43de15c-4c81-e340-f36d-f3c01329baca")]
        LicenseUserAccessType GetDefault(bool listEntries = true);
    }
}
