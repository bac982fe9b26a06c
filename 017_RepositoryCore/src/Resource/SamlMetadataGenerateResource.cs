/*
 * Generates a SAML metadata file for a virtual proxy and returns the Guid the generator issues for
 * it. It loads the virtual proxy configuration, takes the first linked proxy settings, and then
 * takes the first certificate of that proxy service. When either is missing, or the certificate is
 * stale, it logs a warning and throws EntityNotFoundException carrying a localized broken rule
 * instead of generating.
 */
using System;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Repository;
using Repository.Localization;
using Repository.Core.Repository;
using Repository.Core.Validation;

namespace Repository.Core.Resource
{
    public class SamlMetadataGenerateResource : ISamlMetadataGenerateResource
    {
        private readonly IUserContext _userContext;
        private readonly IVirtualProxyConfigRepository _virtualProxyConfigRepository;
        private readonly ISamlMetadataGenerator _samlMetadataGenerator;
        private readonly IQSLog _log;

        public SamlMetadataGenerateResource(IUserContext userContext, IVirtualProxyConfigRepository virtualProxyConfigRepository,
            ISamlMetadataGenerator samlMetadataGenerator, IQSLogManager logManager)
        {
            _userContext = userContext;
            _virtualProxyConfigRepository = virtualProxyConfigRepository;
            _samlMetadataGenerator = samlMetadataGenerator;
            _log = logManager.GetLogger(Facility.Repository, GetType());
        }

        public Guid GenerateFile(Guid vpId)
        {
            var virtualProxyConfig = _virtualProxyConfigRepository.Get(vpId);
            // When several proxies are linked, only the first one's settings are used.
            var proxyServiceSettings = virtualProxyConfig.ProxyServiceSettingss.FirstOrDefault();
            if (proxyServiceSettings == null)
            {
                _log.WarnFormat("The virtual proxy {0} has not been linked to a proxy",
                    virtualProxyConfig.Prefix);
                var brokenRule = new BrokenRule(virtualProxyConfig, () => QRS.repository_core_repository_saml_metadata_file_generation_virtualproxy_not_linked);
                throw new EntityNotFoundException(brokenRule);
            }

            var proxyServiceCertificate = proxyServiceSettings.ProxyService.ProxyServiceCertificates.FirstOrDefault();
            // The null-conditional makes a missing certificate count as empty, so ModifiedDate is
            // never read on null. A certificate modified earlier than the proxy settings counts as
            // not yet synchronized with the current settings.
            if (string.IsNullOrEmpty(proxyServiceCertificate?.X509Certificate) ||
                proxyServiceCertificate.ModifiedDate < proxyServiceSettings.ModifiedDate)
            {
                // The node's host name goes into both the warning and the localized message, so
                // the reader knows which proxy to check.
                var hostName = proxyServiceSettings.ProxyService.ServerNodeConfiguration.HostName;
                _log.WarnFormat(
                    "The proxy certificate is not available from {0}. Either the proxy is not running or the synchronization is not finished",
                    hostName);
                var brokenRule = new BrokenRule(virtualProxyConfig,
                    new LocalizedResource(() => QRS.repository_core_repository_saml_metadata_file_generation_proxy_service_certificate_not_available, hostName));
                throw new EntityNotFoundException(brokenRule);
            }

            return _samlMetadataGenerator.GenerateSamlMetadataFile(virtualProxyConfig, proxyServiceSettings, proxyServiceCertificate, _userContext);
        }
    }
}
