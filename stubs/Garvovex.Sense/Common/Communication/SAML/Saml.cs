// Stand-in for the maker's SAML metadata support (Garvovex.Sense.Common.Communication.SAML), over System.Xml:
// reads an identity provider's metadata (signing and encryption certificates, single sign-on and single logout
// locations), checks that a metadata document is an EntityDescriptor or EntitiesDescriptor, and writes a service
// provider's metadata. It also parses the "Name: value" header lines a virtual proxy adds to its responses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Schema;

namespace Garvovex.Sense.Common.Communication.SAML
{
    public class RequestedAttribute
    {
        public RequestedAttribute(string name, bool isRequired)
        {
            Name = name;
            IsRequired = isRequired;
        }

        public string Name { get; }

        public bool IsRequired { get; }
    }

    public class MultipleIdpSsoDescriptorException : Exception
    {
        public MultipleIdpSsoDescriptorException(string message) : base(message)
        {
        }
    }

    public interface IEntityDescriptor
    {
        IList<X509Certificate2> SigningCertificates { get; }
        IList<X509Certificate2> EncryptionCertificates { get; }
        string HttpPostLocation { get; }
        string HttpRedirectLocation { get; }
        string HttpRedirectLocationSingleLogout { get; }
        bool IsValid(XmlElement element);
        XmlElement ToXml();
    }

    public interface IEntitiesDescriptor
    {
        bool IsValid(XmlElement element);
    }

    public interface IEntityDescriptorFactory
    {
        IEntityDescriptor Create();
        IEntityDescriptor Create(string metadataXml, bool singleLogout);
        IEntityDescriptor CreateSpEntityDescriptor(string entityId, Uri serviceUri, X509Certificate2 certificate, IEnumerable<RequestedAttribute> requestedAttributes, bool singleLogout);
    }

    public interface IEntitiesDescriptorFactory
    {
        IEntitiesDescriptor Create();
    }

    public interface ISamlValidator
    {
        bool Validate(XmlDocument document);
        IEnumerable<XmlSchemaException> Errors();
        IEnumerable<XmlSchemaException> Warnings();
    }

    public interface ISamlValidatorFactory
    {
        ISamlValidator Create();
    }

    internal static class SamlNames
    {
        public const string Metadata = "urn:oasis:names:tc:SAML:2.0:metadata";
        public const string DSig = "http://www.w3.org/2000/09/xmldsig#";
        public const string HttpPost = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-POST";
        public const string HttpRedirect = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Redirect";
    }

    public class EntityDescriptor : IEntityDescriptor
    {
        private XmlElement _xml;

        public IList<X509Certificate2> SigningCertificates { get; } = new List<X509Certificate2>();
        public IList<X509Certificate2> EncryptionCertificates { get; } = new List<X509Certificate2>();
        public string HttpPostLocation { get; private set; }
        public string HttpRedirectLocation { get; private set; }
        public string HttpRedirectLocationSingleLogout { get; private set; }

        public bool IsValid(XmlElement element) =>
            element != null && element.LocalName == "EntityDescriptor" && element.NamespaceURI == SamlNames.Metadata && !string.IsNullOrEmpty(element.GetAttribute("entityID"));

        public XmlElement ToXml() => _xml;

        internal static EntityDescriptor FromIdpMetadata(string metadataXml, bool singleLogout)
        {
            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(metadataXml);
            var ns = new XmlNamespaceManager(document.NameTable);
            ns.AddNamespace("md", SamlNames.Metadata);
            ns.AddNamespace("ds", SamlNames.DSig);

            var idps = document.SelectNodes("//md:IDPSSODescriptor", ns).Cast<XmlElement>().ToList();
            if (idps.Count > 1)
                throw new MultipleIdpSsoDescriptorException("The metadata holds more than one IDPSSODescriptor.");

            var descriptor = new EntityDescriptor { _xml = document.DocumentElement };
            var idp = idps.FirstOrDefault();
            if (idp == null)
                return descriptor;

            foreach (XmlElement key in idp.SelectNodes("md:KeyDescriptor", ns))
            {
                var use = key.GetAttribute("use");
                foreach (XmlElement data in key.SelectNodes(".//ds:X509Certificate", ns))
                {
                    var certificate = new X509Certificate2(Convert.FromBase64String(data.InnerText.Trim()));
                    if (use != "encryption")
                        descriptor.SigningCertificates.Add(certificate);
                    if (use != "signing")
                        descriptor.EncryptionCertificates.Add(certificate);
                }
            }

            descriptor.HttpPostLocation = Location(idp, ns, "md:SingleSignOnService", SamlNames.HttpPost);
            descriptor.HttpRedirectLocation = Location(idp, ns, "md:SingleSignOnService", SamlNames.HttpRedirect);
            if (singleLogout)
                descriptor.HttpRedirectLocationSingleLogout = Location(idp, ns, "md:SingleLogoutService", SamlNames.HttpRedirect);
            return descriptor;
        }

        internal static EntityDescriptor ForServiceProvider(string entityId, Uri serviceUri, X509Certificate2 certificate, IEnumerable<RequestedAttribute> requestedAttributes, bool singleLogout)
        {
            // The service addresses go under the whole path (the virtual proxy prefix), not beside its last segment.
            serviceUri = new Uri(serviceUri.AbsoluteUri.TrimEnd('/') + "/");
            var document = new XmlDocument();
            var root = document.CreateElement("md", "EntityDescriptor", SamlNames.Metadata);
            root.SetAttribute("entityID", entityId);
            document.AppendChild(root);

            var sp = Append(root, "SPSSODescriptor");
            sp.SetAttribute("AuthnRequestsSigned", "true");
            sp.SetAttribute("WantAssertionsSigned", "true");
            sp.SetAttribute("protocolSupportEnumeration", "urn:oasis:names:tc:SAML:2.0:protocol");

            foreach (var use in new[] { "signing", "encryption" })
            {
                var key = Append(sp, "KeyDescriptor");
                key.SetAttribute("use", use);
                var keyInfo = key.AppendChild(document.CreateElement("ds", "KeyInfo", SamlNames.DSig));
                var x509Data = keyInfo.AppendChild(document.CreateElement("ds", "X509Data", SamlNames.DSig));
                var x509 = x509Data.AppendChild(document.CreateElement("ds", "X509Certificate", SamlNames.DSig));
                x509.InnerText = Convert.ToBase64String(certificate.RawData);
            }

            if (singleLogout)
                AddService(sp, "SingleLogoutService", SamlNames.HttpRedirect, new Uri(serviceUri, "samlslo").ToString());

            var acs = AddService(sp, "AssertionConsumerService", SamlNames.HttpPost, new Uri(serviceUri, "samlauthn/").ToString());
            acs.SetAttribute("index", "0");
            acs.SetAttribute("isDefault", "true");

            var attributes = requestedAttributes?.ToList() ?? new List<RequestedAttribute>();
            if (attributes.Any())
            {
                var service = Append(sp, "AttributeConsumingService");
                service.SetAttribute("index", "0");
                Append(service, "ServiceName").InnerText = entityId;
                foreach (var attribute in attributes)
                {
                    var requested = Append(service, "RequestedAttribute");
                    requested.SetAttribute("Name", attribute.Name);
                    requested.SetAttribute("isRequired", attribute.IsRequired ? "true" : "false");
                }
            }

            return new EntityDescriptor { _xml = root };
        }

        private static string Location(XmlElement idp, XmlNamespaceManager ns, string element, string binding)
        {
            return idp.SelectNodes(element, ns).Cast<XmlElement>()
                .Where(service => service.GetAttribute("Binding") == binding)
                .Select(service => service.GetAttribute("Location"))
                .FirstOrDefault(location => !string.IsNullOrEmpty(location));
        }

        private static XmlElement Append(XmlElement parent, string name)
        {
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement("md", name, SamlNames.Metadata));
        }

        private static XmlElement AddService(XmlElement parent, string name, string binding, string location)
        {
            var service = Append(parent, name);
            service.SetAttribute("Binding", binding);
            service.SetAttribute("Location", location);
            return service;
        }
    }

    public class EntitiesDescriptor : IEntitiesDescriptor
    {
        public bool IsValid(XmlElement element) =>
            element != null && element.LocalName == "EntitiesDescriptor" && element.NamespaceURI == SamlNames.Metadata &&
            element.ChildNodes.OfType<XmlElement>().Any(child => child.LocalName == "EntityDescriptor");
    }

    public class EntityDescriptorFactory : IEntityDescriptorFactory
    {
        public IEntityDescriptor Create() => new EntityDescriptor();

        public IEntityDescriptor Create(string metadataXml, bool singleLogout) => EntityDescriptor.FromIdpMetadata(metadataXml, singleLogout);

        public IEntityDescriptor CreateSpEntityDescriptor(string entityId, Uri serviceUri, X509Certificate2 certificate, IEnumerable<RequestedAttribute> requestedAttributes, bool singleLogout) =>
            EntityDescriptor.ForServiceProvider(entityId, serviceUri, certificate, requestedAttributes, singleLogout);
    }

    public class EntitiesDescriptorFactory : IEntitiesDescriptorFactory
    {
        public IEntitiesDescriptor Create() => new EntitiesDescriptor();
    }

    /// <summary>Checks a metadata document's structure: a SAML metadata root with an entityID on each entity.</summary>
    public class SamlValidator : ISamlValidator
    {
        private readonly List<XmlSchemaException> _errors = new List<XmlSchemaException>();
        private readonly List<XmlSchemaException> _warnings = new List<XmlSchemaException>();

        public bool Validate(XmlDocument document)
        {
            _errors.Clear();
            _warnings.Clear();
            var root = document?.DocumentElement;
            if (root == null || root.NamespaceURI != SamlNames.Metadata)
            {
                _errors.Add(new XmlSchemaException("The document is not SAML 2.0 metadata."));
                return false;
            }

            foreach (var entity in root.SelectNodes("descendant-or-self::*[local-name()='EntityDescriptor']").Cast<XmlElement>())
            {
                if (string.IsNullOrEmpty(entity.GetAttribute("entityID")))
                    _errors.Add(new XmlSchemaException("An EntityDescriptor has no entityID."));
                if (!entity.ChildNodes.OfType<XmlElement>().Any(child => child.LocalName.EndsWith("Descriptor", StringComparison.Ordinal)))
                    _warnings.Add(new XmlSchemaException("An EntityDescriptor has no role descriptor."));
            }
            return !_errors.Any();
        }

        public IEnumerable<XmlSchemaException> Errors() => _errors;

        public IEnumerable<XmlSchemaException> Warnings() => _warnings;
    }

    public class SamlValidatorFactory : ISamlValidatorFactory
    {
        public ISamlValidator Create() => new SamlValidator();
    }

    public class HttpHeaderParserException : Exception
    {
        public HttpHeaderParserException(string message) : base(message)
        {
        }
    }

    public interface IHttpHeaderParser
    {
        IDictionary<string, string> Parse(string headers, bool allowEmptyValues);
    }

    /// <summary>Reads "Name: value" lines; a line without a valid field name or (unless allowed) value is refused.</summary>
    public class HttpHeaderParser : IHttpHeaderParser
    {
        public IDictionary<string, string> Parse(string headers, bool allowEmptyValues)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var line in (headers ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var colon = line.IndexOf(':');
                var name = colon > 0 ? line.Substring(0, colon).Trim() : null;
                var value = colon > 0 ? line.Substring(colon + 1).Trim() : null;
                if (!Util.Utilities.HttpHeaderParser.IsFieldNameValid(name) || (!allowEmptyValues && string.IsNullOrEmpty(value)))
                    throw new HttpHeaderParserException($"Invalid header line '{line}'");
                result[name] = value;
            }
            return result;
        }
    }
}
