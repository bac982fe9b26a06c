/*
 * Declares REST operations to export certificates and hand them out to server nodes. An export
 * takes its parameters from the request body, and a separate GET returns the export path.
 * Distribution and redistribution take a server node configuration GUID from the route. Only
 * redistribution returns nothing.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Resource
{
    public interface ICertificateDistributionResource
    {
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/exportCertificates", BodyParameter = "exportParameters", Public = true, ID = "ee39c959-3ea9-4e58-9bc1-b72d4d46389f")]
        string ExportCertificates(CertificateExportParameters exportParameters);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/exportCertificatesPath", Public = true, ID = "9507c90f-1107-4a6c-b9d0-78f4467f8b1c")]
        string ExportCertificatesPath();

        /// <summary>
        /// Distribution is a GET that returns a string, while redistribution below is a PUT on a
        /// similar route with no result.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/distributeCertificate/{serverNodeConfigurationID}", Public = true, ID = "5d0cb825-31c2-4298-844e-7a631a2dce4d")]
        string DistributeCertificate(Guid serverNodeConfigurationID);

        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/redistributeCertificate/{serverNodeConfigurationID}", Public = true, ID = "6b0a10a6-caa0-4051-a135-7ffd87e1ca15")]
        void RedistributeCertificate(Guid serverNodeConfigurationID);
    }
}
