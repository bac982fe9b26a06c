/*
 * Generates a SAML metadata file for a virtual proxy from proxy settings and a certificate,
 * returning an export ticket Guid that GetFilePath resolves to a path.
 */
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Resource.Support
{
    public interface ISamlMetadataGenerator
    {
        Guid GenerateSamlMetadataFile(VirtualProxyConfig vp, ProxyServiceSettings proxyServiceSettings, ProxyServiceCertificate proxyServiceCertificate, IUserContext userContext);
        string GetFilePath(Guid exportTicketId, IUserContext userContext);
    }
}
