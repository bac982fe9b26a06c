/*
 * Builds a SAML service provider metadata XML file for a virtual proxy and hands it out through a
 * per-user download token. GenerateSamlMetadataFile validates the proxy settings and composes the
 * proxy URI. It then creates the entity descriptor with the proxy certificate and the requested
 * attributes, saves it to a temp file and records the token in a concurrent map. GetFilePath later
 * checks the token and its owner, writes an audit entry and returns the saved path.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;

using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.SAML;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Domain.Model;
using Repository.Core.Security.UserManagement;
using Repository.Localization;

namespace Repository.Core.Resource.Support
{
    internal class SamlMetadataGenerator : ISamlMetadataGenerator
    {
        private readonly IQSLog _log;
        private readonly IQSLog _auditLog;
        private readonly IEntityDescriptorFactory _entityDescriptorFactory;
        /// <summary>
        /// Maps a token to (owner user ID, temp XML path, display file name); an entry is added
        /// only after the XML file has been saved.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Tuple<Guid, string, string>> _exportTokens = new ConcurrentDictionary<Guid, Tuple<Guid, string, string>>();

        public SamlMetadataGenerator(IEntityDescriptorFactory entityDescriptorFactory, IQSLogManager logManager)
        {
            _entityDescriptorFactory = entityDescriptorFactory;
            _log = logManager.GetLogger(Facility.REPOSITORY, GetType());
            _auditLog = logManager.GetLogger(Facility.AUDIT, GetType());
        }

        public Guid GenerateSamlMetadataFile(VirtualProxyConfig vp, ProxyServiceSettings proxyServiceSettings,
            ProxyServiceCertificate proxyServiceCertificate, IUserContext userContext)
        {
            // Validation runs before any file work. These ValidationFailedExceptions are thrown
            // outside the try below, so they reach the caller unwrapped.
            if (vp.AuthenticationMethod != AuthenticationMethodEnum.SAML)
            {
                throw new ValidationFailedException(() => QRS.repository_core_repository_saml_metadata_file_generation_wrong_authentication);
            }

            if (string.IsNullOrEmpty(vp.SamlEntityId))
            {
                throw new ValidationFailedException(() => QRS.repository_core_repository_saml_metadata_file_generation_missing_entityid);
            }

            if (string.IsNullOrEmpty(vp.SamlHostUri))
            {
                throw new ValidationFailedException(() => QRS.repository_core_repository_saml_metadata_file_generation_missing_host_uri);
            }

            Guid token = Guid.NewGuid();
            string filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), string.Format(CultureInfo.InvariantCulture, "{0}.xml", token));

            // The https test is a case-insensitive prefix check. Any other URI, including plain
            // http, is refused unless the proxy settings allow HTTP.
            if (!vp.SamlHostUri.StartsWith("https", StringComparison.OrdinalIgnoreCase) && !proxyServiceSettings.AllowHttp)
            {
                throw new ValidationFailedException(() => QRS.repository_core_repository_saml_metadata_file_generation_http_not_allowed);
            }

            var samlHostUri = vp.SamlHostUri;
            // Only one trailing slash is removed, so the port can be appended directly after the
            // host.
            if (samlHostUri.EndsWith("/", StringComparison.Ordinal))
            {
                samlHostUri = samlHostUri.Remove(samlHostUri.Length - 1);
            }

            // The same prefix check picks the port: ListenPort for https, UnencryptedListenPort
            // otherwise.
            int proxyListenPort = vp.SamlHostUri.StartsWith("https", StringComparison.OrdinalIgnoreCase)
                ? proxyServiceSettings.ListenPort
                : proxyServiceSettings.UnencryptedListenPort;

            // Example: a host URI ending in "/", ListenPort 443 and Prefix "Sales" give the URI
            // without its slash followed by ":443/sales". An empty or null prefix adds no path.
            var proxyUri = $"{samlHostUri}:{proxyListenPort}{(string.IsNullOrEmpty(vp.Prefix) ? "" : "/" + vp.Prefix.ToLower(CultureInfo.InvariantCulture))}";

            try
            {
                // The certificate is stored as Base64 text, and the decoded certificate is
                // disposed once the descriptor is saved. Failures in decoding, URI parsing,
                // descriptor creation or saving all become an internal server error below.
                using (var x509Certificate = new X509Certificate2(Convert.FromBase64String(proxyServiceCertificate.X509Certificate)))
                {
                    var entityDescriptor = _entityDescriptorFactory.CreateSpEntityDescriptor(
                        vp.SamlEntityId,
                        new Uri(proxyUri),
                        x509Certificate,
                        GetRequestedAttributes(vp),
                        vp.SamlSlo
                    );

                    var xml = entityDescriptor.ToXml();
                    // Saves the whole owning XML document, not just the element, to the
                    // token-named temp path.
                    xml.OwnerDocument.Save(filePath);
                }
            }
            catch (Exception ex)
            {
                throw BackendException.InternalServerError(() => QRS.repository_core_repository_saml_metadata_file_generation_failed, ex);
            }

            // Display name only; the file on disk keeps its token-based name.
            var fileName = $"{vp.Prefix}_metadata_sp";
            _exportTokens.TryAdd(token, new Tuple<Guid, string, string>(userContext.CurrentUser().ID, filePath, fileName));
            return token;
        }

        public string GetFilePath(Guid exportTicketId, IUserContext userContext)
        {
            Tuple<Guid, string, string> downloadDetails;
            var currentUser = userContext.CurrentUser();
            // Rejects an unknown token and a token owned by another user alike, with the same
            // not-found error; the warning log tells them apart.
            if (!_exportTokens.TryGetValue(exportTicketId, out downloadDetails) || downloadDetails.Item1 != currentUser.ID)
            {
                _log.WarnFormat(new QrsLogData(userContext), "Failed to validate download ticket {0} for SAML metadata file {1}", exportTicketId, downloadDetails != null ? "Unexpected user" : "Ticket not found");
                throw BackendException.NotFound(() => "Invalid token");
            }

            _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Export, userContext, exportTicketId), () => string.Format(CultureInfo.InvariantCulture, "SAML metadata file '{0}' ({0}:{1}) was generated by user '{2}' using ticket '{3}'", downloadDetails.Item3, currentUser.UserDirectory, currentUser.UserId, exportTicketId));

            return downloadDetails.Item2;
        }

        /// <summary>
        /// Collects the attributes to request in the metadata. Only names starting with "urn:oid:",
        /// in any case, are included, so other attribute names are left out.
        /// </summary>
        private IEnumerable<RequestedAttribute> GetRequestedAttributes(VirtualProxyConfig vp)
        {
            IList<RequestedAttribute> requestedAttributes = new List<RequestedAttribute>();
            // The user ID and user directory attributes are always requested as required.
            if (!string.IsNullOrEmpty(vp.SamlAttributeUserId) && vp.SamlAttributeUserId.StartsWith("urn:oid:", StringComparison.OrdinalIgnoreCase))
            {
                requestedAttributes.Add(new RequestedAttribute(vp.SamlAttributeUserId, true));
            }

            if (!string.IsNullOrEmpty(vp.SamlAttributeUserDirectory) && vp.SamlAttributeUserDirectory.StartsWith("urn:oid:", StringComparison.OrdinalIgnoreCase))
            {
                requestedAttributes.Add(new RequestedAttribute(vp.SamlAttributeUserDirectory, true));
            }
            
            // Mapped attributes keep their own IsMandatory setting.
            foreach (var samlAttributeMapItem in vp.SamlAttributeMap)
            {
                if (!string.IsNullOrEmpty(samlAttributeMapItem.SamlAttribute) && samlAttributeMapItem.SamlAttribute.StartsWith("urn:oid:", StringComparison.OrdinalIgnoreCase))
                {
                    requestedAttributes.Add(new RequestedAttribute(samlAttributeMapItem.SamlAttribute, samlAttributeMapItem.IsMandatory));
                }
            }
          
            return requestedAttributes;
        }       
    }
}
