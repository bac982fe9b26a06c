/*
 * Declares two REST operations: a POST on the base path that installs a certificate package sent
 * as the body, and a GET on /ping that returns a bool.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ICertificateInstallationResource
    {
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "", BodyParameter = "certPackageData", Public = true, ID = "865fb069-3368-4f3d-832d-ad5c9cc61ec7")]
        void InstallCertificate(CertificatePackageData certPackageData);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/ping", Public = true, ID = "10d02162-25b5-4819-a5b4-cf8a30180a4a")]
        bool SetupPing();
    }
}
