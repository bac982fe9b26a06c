/*
 * Declares one public GET endpoint that returns a single LicenseUserAccessUsage.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ILicenseUserAccessUsage_DefaultResource
    {
        /// <summary>
        /// The listentries query value fills listEntries, whose C# default is true, unlike the
        /// false privilege flags elsewhere.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccessusage?listentries={listEntries}", Public = true, ID = "22dc7579-9280-1f9b-fc4e-81370ebf42b7")]
        LicenseUserAccessUsage GetDefault(bool listEntries = true);
    }
}
