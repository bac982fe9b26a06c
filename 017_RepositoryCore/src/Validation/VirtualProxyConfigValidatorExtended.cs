/*
 * Checks a virtual proxy configuration before it is stored, yielding broken rules on top of those
 * from the base validator. ValidatePersistence is a lazy iterator: no check and no repository
 * query runs until the caller enumerates it. It first passes on the base rules, then checks that
 * the prefix and session cookie name are unique among proxies sharing a proxy service, checks the
 * prefix format, checks the authentication settings (header, SAML, JWT, OIDC), and finally checks
 * the default-proxy limits, the Windows device regex and the extra response headers. Uniqueness
 * checks merge proxies pending in the current transaction with stored ones.
 * GetAuthenticationMethod and GetHeaderAuthenticationMode reconcile two overlapping authentication
 * fields, using the stored entity on update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using Repository.Core.Repository.Common;
using Repository.Core.Util;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Garvovex.Sense.Communication.Communication.Header;
using Garvovex.Sense.Communication.Communication.Proxy;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Communication.SAML;
using Repository.Localization;

namespace Repository.Core.Validation
{
    /// <summary>
    /// Adds persistence rules that need repository access, XML parsing or certificate chains;
    /// field-level rules from the base validator are yielded first by ValidatePersistence.
    /// </summary>
    internal class VirtualProxyConfigValidatorExtended : VirtualProxyConfigValidator
    {
        /// <summary>
        /// Accepts "$ud", a separator of one or more tab or printable ASCII characters, then "$id",
        /// or the same with the tokens swapped; the separator lands in group sep1 or sep2.
        /// IsValidDynamicHeaderUserDirectory applies further rules to that separator.
        /// </summary>
        private static readonly Regex _dynamicHeaderUserDirectoryPatternValidator = new Regex("^(\\$ud(?<sep1>[\t -~]+)\\$id|\\$id(?<sep2>[\t -~]+)\\$ud)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Matches a whole value wrapped in square brackets and captures the inner text, so
        /// "[INTERNAL]" yields "INTERNAL"; values without both brackets do not match.
        /// </summary>
        private static readonly Regex _staticPropertyPattern = new Regex("^\\[(?<staticprop>.+)\\]$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private const string UrlPattern = "http://host/{0}/something/";
        private const string LegalHeaderValueCharacters = "\t -~";
        private readonly IHttpHeaderParser _httpHeaderParser;
        /// <summary>
        /// Used to load the stored copy of the entity on update, all stored proxies for sibling
        /// lookup, and proxy service settings for the SAML signing check.
        /// </summary>
        private readonly IRepositoryFactoryFacade _repositoryFactory;

        /// <summary>
        /// Supplies proxies created or changed in the open transaction, so uniqueness is checked
        /// against data not yet committed.
        /// </summary>
        private readonly ITransactionUtility _transactionUtility;
        /// <summary>
        /// The descriptor factories are used both to test the metadata structure and, for valid
        /// metadata, to build the descriptor whose certificates and endpoints are checked.
        /// </summary>
        private readonly IEntitiesDescriptorFactory _entitiesDescriptorFactory;
        private readonly IEntityDescriptorFactory _entityDescriptorFactory;
        /// <summary>
        /// A new SAML schema validator is created for each check, so no validation state carries
        /// over between calls.
        /// </summary>
        private readonly ISamlValidatorFactory _samlValidatorFactory;
        /// <summary>
        /// Read only to see whether OIDC authentication is switched on for this node.
        /// </summary>
        private readonly INodeConfig _nodeConfig;

        public VirtualProxyConfigValidatorExtended( 
            IEntityValidator<VirtualProxyConfigSamlAttributeMapItem> validatorVirtualProxyConfigSamlAttributeMapItem,
            IEntityValidator<VirtualProxyConfigJwtAttributeMapItem> validatorVirtualProxyConfigJwtAttributeMapItem,
            IEntityValidator<VirtualProxyConfigOidcAttributeMapItem> validatorVirtualProxyConfigOidcAttributeMapItem,
            IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            ICustomPropertiesValidator customPropertiesValidator,
            IHttpHeaderParser httpHeaderParser,
            IRepositoryFactoryFacade repositoryFactory,
            ITransactionUtility transactionUtility,
            IEntitiesDescriptorFactory entitiesDescriptorFactory,
            IEntityDescriptorFactory entityDescriptorFactory,
            ISamlValidatorFactory samlValidatorFactory,
            INodeConfig nodeConfig)
            : base(validatorCustomProperties, validatorVirtualProxyConfigSamlAttributeMapItem, validatorVirtualProxyConfigJwtAttributeMapItem, validatorVirtualProxyConfigOidcAttributeMapItem, customPropertiesValidator)
        {
            // Only the header parser, repository facade and transaction utility are null-checked;
            // the descriptor factories, SAML validator factory and node config are stored as
            // given.
            if (httpHeaderParser == null)
            {
                throw new ArgumentNullException("httpHeaderParser");
            }
            if (repositoryFactory == null)
            {
                throw new ArgumentNullException("repositoryFactory");
            }
            if (transactionUtility == null)
            {
                throw new ArgumentNullException("transactionUtility");
            }
            _httpHeaderParser = httpHeaderParser;
            _repositoryFactory = repositoryFactory;
            _transactionUtility = transactionUtility;
            _entitiesDescriptorFactory = entitiesDescriptorFactory;
            _entityDescriptorFactory = entityDescriptorFactory;
            _samlValidatorFactory = samlValidatorFactory;
            _nodeConfig = nodeConfig;
        }

        /// <summary>
        /// Rules come out in a fixed order: base rules, cookie name, prefix, authentication,
        /// default proxy, device pattern, response headers. A check that fails does not stop the
        /// later checks, so one entity can yield several rules, even for the same property.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(VirtualProxyConfig entity, ValidatorPersistenceOperation operation)
        {
            // A null result from the base validator is tolerated and simply contributes no rules.
            IEnumerable<IBrokenRule> brokenRules = base.ValidatePersistence(entity, operation);
            if (brokenRules != null)
            {
                foreach (IBrokenRule brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }
            // A null cookie name skips the uniqueness check, so only this entity's own value being
            // null avoids it.
            if (entity.SessionCookieHeaderName != null)
            {
                BrokenRule duplicateCookieRule;
                // Session cookie names are compared after lowercasing, so "X-Garvovex-Session" and
                // "x-garvovex-session" clash. This throws if a sibling proxy's name is null, because
                // the lambda lowercases every sibling, not just this entity.
                if (this.CheckDuplicateSetting(entity, (VirtualProxyConfig vp) => vp.SessionCookieHeaderName.ToLowerInvariant(), () => QRS.repository_core_proxyservice_nonunique_sessioncookieheadername, out duplicateCookieRule))
                {
                    yield return duplicateCookieRule;
                }
            }
            // A null prefix yields one format rule with the literal text "null" as its argument,
            // and all other prefix checks are skipped.
            if (entity.Prefix == null)
            {
                yield return new BrokenRule(entity, "Prefix", new LocalizedResource(() => QRS.repository_core_proxyservice_badformat_virtualproxyprefix, new object[]
				{
					"null"
				}));
            }
            else
            {
                // Prefixes must already be lowercase: "Sales" differs from "sales", so it yields a
                // rule, and the later checks still run on the original casing.
                if (entity.Prefix != entity.Prefix.ToLowerInvariant())
                {
                    yield return new BrokenRule(entity, "Prefix", () => QRS.repository_core_proxyservice_prefix_uppercase);
                }
                BrokenRule prefixRule;
                // Unlike the cookie name, prefixes are compared exactly, so "sales" and "Sales" on
                // two siblings do not count as duplicates here.
                if (this.CheckDuplicateSetting(entity, (VirtualProxyConfig vp) => vp.Prefix, () => QRS.repository_core_proxyservice_nonunique_virtualproxyprefix, out prefixRule))
                {
                    yield return prefixRule;
                }
                // The same out variable is reused for each prefix check; each rule is yielded
                // before the next check overwrites it.
                if (VirtualProxyConfigValidatorExtended.CheckSetting(entity, entity.Prefix, new Func<string, bool>(VirtualProxyConfigValidatorExtended.IsVirtualProxyPrefixReserved), () => QRS.repository_core_proxyservice_whitelistword_virtualproxyprefix, out prefixRule))
                {
                    yield return prefixRule;
                }
                // An empty prefix passes this test, since IsVirtualProxyPrefixValidInUrl accepts
                // length zero.
                if (VirtualProxyConfigValidatorExtended.CheckSetting(entity, entity.Prefix, (string p) => !VirtualProxyConfigValidatorExtended.IsVirtualProxyPrefixValidInUrl(p), () => QRS.repository_core_proxyservice_badformat_virtualproxyprefix, out prefixRule))
                {
                    yield return prefixRule;
                }
            }
            // Only updates load the stored entity; for inserts it stays null, which makes the
            // later comparisons treat every field as new.
            VirtualProxyConfig persistedEntity = (operation == ValidatorPersistenceOperation.Update) ? _repositoryFactory.GetModelRepository<VirtualProxyConfig>().GetOrDefault(entity.ID) : null;
            // When both the header mode and the authentication method differ from the stored
            // entity, none of the per-method checks run and a single incompatibility rule is
            // yielded instead.
            if (IsAuthenticationMethodBackwardCompatible(entity, persistedEntity))
            {
                // If GetAuthenticationMethod throws for an inconsistent pair of fields,
                // CheckSettingConsistency counts that as a failure. For example, a new entity with
                // method SAML and header mode StaticUserDirectory yields a rule from each of these
                // three consistency checks.
                if (CheckSettingConsistency(entity, persistedEntity, (VirtualProxyConfig vp, VirtualProxyConfig persistedVp) => GetAuthenticationMethod(vp, persistedVp) == AuthenticationMethodEnum.HeaderStaticUserDirectory && (string.IsNullOrWhiteSpace(vp.HeaderAuthenticationHeaderName) || string.IsNullOrWhiteSpace(vp.HeaderAuthenticationStaticUserDirectory)), () => QRS.repository_core_proxyservice_allowheaderauth_missingheader, out var staticHeaderRule))
                {
                    yield return staticHeaderRule;
                }
                if (CheckSettingConsistency(entity, persistedEntity, (VirtualProxyConfig vp, VirtualProxyConfig persistedVp) => GetAuthenticationMethod(vp, persistedVp) == AuthenticationMethodEnum.HeaderDynamicUserDirectory && (string.IsNullOrWhiteSpace(vp.HeaderAuthenticationHeaderName) || string.IsNullOrWhiteSpace(vp.HeaderAuthenticationDynamicUserDirectory)), () => QRS.repository_core_proxyservice_allowheaderauth_missingheader, out var dynamicHeaderRule))
                {
                    yield return dynamicHeaderRule;
                }
                // The pattern must match the "$ud…$id" form. A separator holding an odd number of
                // backslashes is rejected, such as "$ud\$id".
                if (CheckSettingConsistency(entity, persistedEntity, (VirtualProxyConfig vp, VirtualProxyConfig persistedVp) => GetAuthenticationMethod(vp, persistedVp) == AuthenticationMethodEnum.HeaderDynamicUserDirectory && !VirtualProxyConfigValidatorExtended.IsValidDynamicHeaderUserDirectory(vp.HeaderAuthenticationDynamicUserDirectory), () => QRS.repository_core_proxyservice_headerauth_malformeduserdirectorypattern, out var dynamicDirectoryPatternRule))
                {
                    yield return dynamicDirectoryPatternRule;
                }
                // This uses the method as sent, not the resolved one, and skips a null static
                // directory.
                if (entity.AuthenticationMethod == AuthenticationMethodEnum.HeaderStaticUserDirectory && entity.HeaderAuthenticationStaticUserDirectory != null && entity.HeaderAuthenticationStaticUserDirectory.Contains(' '))
                {
                    yield return new BrokenRule(entity, "HeaderAuthenticationStaticUserDirectory", new LocalizedResource(() => QRS.repository_core_proxyservice_user_directory_contains_space, new object[]
					{
						entity.HeaderAuthenticationStaticUserDirectory
					}));
                }
                // SAML checks are keyed on the method as sent. Every missing or bad field yields
                // its own rule, so several SAML rules can appear together.
                if (entity.AuthenticationMethod == AuthenticationMethodEnum.SAML)
                {
                    if (string.IsNullOrEmpty(entity.SamlHostUri))
                    {
                        yield return new BrokenRule(entity, "SamlHostUri", () => QRS.repository_core_proxyservice_saml_mandatory_host_uri_missing);
                    }
                    if (string.IsNullOrEmpty(entity.SamlEntityId))
                    {
                        yield return new BrokenRule(entity, "SamlEntityId", () => QRS.repository_core_proxyservice_saml_mandatory_entity_id_missing);
                    }
                    // Metadata rules are yielded here, between the mandatory-field rules and the
                    // attribute rules.
                    using (IEnumerator<IBrokenRule> enumerator = this.ValidateSamlMetadata(entity).GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            yield return enumerator.Current;
                        }
                    }
                    if (string.IsNullOrEmpty(entity.SamlAttributeUserId))
                    {
                        yield return new BrokenRule(entity, "SamlAttributeUserId", () => QRS.repository_core_proxyservice_saml_attribute_mandatory_user_id_attribute_missing);
                    }
                    // The user ID must come from an attribute, not a constant. The test is skipped
                    // when the value is null or empty.
                    if (!string.IsNullOrEmpty(entity.SamlAttributeUserId) && SamlConstants.SAML_ATTRIBUTE_CONSTANT_VALUE_PATTERN.IsMatch(entity.SamlAttributeUserId))
                    {
                        yield return new BrokenRule(entity, "SamlAttributeUserId", () => QRS.repository_core_proxyservice_saml_attribute_user_id_constant_not_allowed);
                    }
                    if (string.IsNullOrEmpty(entity.SamlAttributeUserDirectory))
                    {
                        yield return new BrokenRule(entity, "SamlAttributeUserDirectory", () => QRS.repository_core_proxyservice_saml_attribute_mandatory_user_directory_attribute_missing);
                    }
                    // Only a bracketed value such as "[NONE]" is treated as a static directory
                    // name; a plain attribute name skips these two checks.
                    if (this.TryParseStaticProperty(entity.SamlAttributeUserDirectory, out string staticProperty))
                    {
                        // The names INTERNAL and NONE are refused in any casing, so "[internal]"
                        // yields a rule; the space check below still runs on the same value.
                        if (string.Compare(staticProperty, "INTERNAL", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(staticProperty, "NONE", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            yield return new BrokenRule(entity, "SamlAttributeUserDirectory", new LocalizedResource(() => QRS.repository_core_proxyservice_saml_attribute_user_directory_illegal, new object[]
							{
								entity.SamlAttributeUserDirectory
							}));
                        }
                        if (staticProperty.Contains(' '))
                        {
                            yield return new BrokenRule(entity, "SamlAttributeUserDirectory", new LocalizedResource(() => QRS.repository_core_proxyservice_user_directory_contains_space, new object[]
							{
								entity.SamlAttributeUserDirectory
							}));
                        }
                    }
                    // Runs for any signing algorithm other than SHA1 and checks the proxy services
                    // this entity is linked to.
                    if (this.CheckSamlSigningAlgorithmAgainstProxySettings(entity, () => QRS.repository_core_validation_saml_sha256_no_ssl_thumbprint, out BrokenRule signingAlgorithmRule))
                    {
                        yield return signingAlgorithmRule;
                    }
                    // Duplicate SAML attribute names in the map give at most one rule.
                    using (IEnumerator<IBrokenRule> enumerator = this.ValidateSamlAttributes(entity.SamlAttributeMap).GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            yield return enumerator.Current;
                        }
                    }
                }
                // JWT checks mirror the SAML ones: certificate, mandatory user ID and directory
                // attributes, static directory names, then duplicate attribute names.
                if (entity.AuthenticationMethod == AuthenticationMethodEnum.JWT)
                {
                    // A null, empty or unparsable certificate string also fails here, since any
                    // exception during parsing counts as invalid.
                    if (!this.IsValidJwtPublicKeyCertificate(entity.JwtPublicKeyCertificate))
                    {
                        yield return new BrokenRule(entity, "JwtPublicKeyCertificate", () => QRS.repository_core_proxyservice_jwt_public_key_certificate_invalid);
                    }
                    if (string.IsNullOrEmpty(entity.JwtAttributeUserId))
                    {
                        yield return new BrokenRule(entity, "JwtAttributeUserId", () => QRS.repository_core_proxyservice_jwt_attribute_mandatory_user_id_attribute_missing);
                    }
                    if (!string.IsNullOrEmpty(entity.JwtAttributeUserId) && SamlConstants.SAML_ATTRIBUTE_CONSTANT_VALUE_PATTERN.IsMatch(entity.JwtAttributeUserId))
                    {
                        yield return new BrokenRule(entity, "JwtAttributeUserId", () => QRS.repository_core_proxyservice_jwt_attribute_user_id_constant_not_allowed);
                    }
                    if (string.IsNullOrEmpty(entity.JwtAttributeUserDirectory))
                    {
                        yield return new BrokenRule(entity, "JwtAttributeUserDirectory", () => QRS.repository_core_proxyservice_jwt_attribute_mandatory_user_directory_attribute_missing);
                    }
                    // Same static-directory rules as for SAML: brackets required, INTERNAL or NONE
                    // refused, no spaces inside.
                    if (this.TryParseStaticProperty(entity.JwtAttributeUserDirectory, out string staticProperty))
                    {
                        if (string.Compare(staticProperty, "INTERNAL", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(staticProperty, "NONE", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            yield return new BrokenRule(entity, "JwtAttributeUserDirectory", new LocalizedResource(() => QRS.repository_core_proxyservice_jwt_attribute_user_directory_illegal, new object[]
							{
								entity.JwtAttributeUserDirectory
							}));
                        }
                        if (staticProperty.Contains(' '))
                        {
                            yield return new BrokenRule(entity, "JwtAttributeUserDirectory", new LocalizedResource(() => QRS.repository_core_proxyservice_user_directory_contains_space, new object[]
							{
								entity.JwtAttributeUserDirectory
							}));
                        }
                    }
                    using (IEnumerator<IBrokenRule> enumerator = this.ValidateJwtAttributes(entity.JwtAttributeMap).GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            yield return enumerator.Current;
                        }
                    }
                }
                // Choosing OIDC is refused while the node's application config has OIDC
                // authentication switched off.
                if (entity.AuthenticationMethod == AuthenticationMethodEnum.OIDC && !this._nodeConfig.AppConfig.OidcAuthenticationEnabled.Value)
                {
                    yield return new BrokenRule(entity, "AuthenticationMethod", new LocalizedResource(() => QRS.repository_oidc_authentication_not_enabled, new object[0]));
                }
            }
            else
            {
                // This rule carries no property name, unlike most others, because it concerns the
                // pair of authentication fields.
                yield return new BrokenRule(entity, () => QRS.repository_core_proxyservice_authenticationmethod_incompatible);
            }
            // CheckDefaultVirtualProxy and the two CheckSetting calls below share one out
            // variable; each result is yielded before it is overwritten.
            if (VirtualProxyConfigValidatorExtended.CheckDefaultVirtualProxy(entity, out BrokenRule settingRule))
            {
                yield return settingRule;
            }
            // A null or empty device pattern is still passed to the regex test, and any exception
            // from building the regex makes the pattern count as malformed.
            if (VirtualProxyConfigValidatorExtended.CheckSetting(entity, entity.WindowsAuthenticationEnabledDevicePattern, (string pattern) => !VirtualProxyConfigValidatorExtended.ValidRegexPattern(pattern), () => QRS.repository_core_proxyservice_malformedwindowsauthenticationpattern, out settingRule))
            {
                yield return settingRule;
            }
            // Only a HttpHeaderParserException counts as malformed; any other exception from the
            // parser propagates out of the enumeration.
            if (VirtualProxyConfigValidatorExtended.CheckSetting(entity, entity.AdditionalResponseHeaders, (string headersString) => !this.ValidHttpHeaders(headersString), () => QRS.repository_core_proxyservice_malformedresponseheaders, out settingRule))
            {
                yield return settingRule;
            }
            yield break;
        }

        /// <summary>
        /// Reads the string as ASCII bytes, loads it as a certificate and then requires a chain to
        /// build. Any exception along the way, including a null or malformed input, returns false.
        /// </summary>
        private bool IsValidJwtPublicKeyCertificate(string jwtPublicKeyCertificate)
        {
            try
            {
                // The certificate is disposed once the chain check returns, since it is needed
                // only for this test.
                using (X509Certificate2 deserializedCertificate = new X509Certificate2(Encoding.ASCII.GetBytes(jwtPublicKeyCertificate)))
                {
                    return this.IsValidCertificate(deserializedCertificate);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Names are compared after uppercasing, so "Email" and "EMAIL" clash. Only one rule is
        /// yielded, for the first item of the first duplicate group, even when several names are
        /// duplicated; an empty list yields nothing.
        /// </summary>
        private IEnumerable<IBrokenRule> ValidateJwtAttributes(IList<VirtualProxyConfigJwtAttributeMapItem> jwtAttributes)
        {
            if (jwtAttributes.Count > 0)
            {
                // The list is materialised so that Any and FirstOrDefault below do not group the
                // items again.
                List<IGrouping<string, VirtualProxyConfigJwtAttributeMapItem>> source = (from @group in jwtAttributes.GroupBy((VirtualProxyConfigJwtAttributeMapItem item) => item.SenseAttribute.ToUpperInvariant())
                    where @group.Count() > 1
                    select @group).ToList();
                if (source.Any())
                {
                    // The rule is attached to the map item, not to the proxy, and names the
                    // attribute as written in that first item.
                    VirtualProxyConfigJwtAttributeMapItem attributeMapItem = source.FirstOrDefault().FirstOrDefault();
                    yield return new BrokenRule(attributeMapItem, new LocalizedResource(() => QRS.repository_core_proxyservice_jwt_attribute_duplicate_attribute, new object[]
					{
						attributeMapItem.SenseAttribute
					}));
                }
            }
        }

        /// <summary>
        /// Empty or null metadata yields nothing. Otherwise exactly one of three paths runs: an XML
        /// syntax rule, descriptor checks for structurally valid metadata, or schema errors and
        /// warnings for XML that parses but fails the structure check.
        /// </summary>
        private IEnumerable<IBrokenRule> ValidateSamlMetadata(VirtualProxyConfig entity)
        {
            if (!string.IsNullOrEmpty(entity.SamlMetadataIdP))
            {
                BrokenRule brokenRule;
                // IsValidXml parses the text with GetXml; a parse failure yields a rule whose
                // argument is the whole metadata string.
                if (VirtualProxyConfigValidatorExtended.CheckSetting(entity, entity.SamlMetadataIdP, (string samlMetadataXml) => !VirtualProxyConfigValidatorExtended.IsValidXml(samlMetadataXml), () => QRS.repository_core_proxyservice_saml_metadata_idp_invalid_xml_syntax, out brokenRule))
                {
                    yield return brokenRule;
                }
                else if (this.IsValidSamlMetadata(entity.SamlMetadataIdP))
                {
                    // A MultipleIdpSsoDescriptorException leaves the descriptor null, so only the
                    // multiple-descriptor rule is yielded and the certificate and endpoint checks
                    // are skipped.
                    bool multipleIdpSsoDescriptor = false;
                    IEntityDescriptor idpEntityDescriptor = null;
                    try
                    {
                        // The single-logout flag is passed in so that the descriptor can also read
                        // the logout endpoint.
                        idpEntityDescriptor = this._entityDescriptorFactory.Create(entity.SamlMetadataIdP, entity.SamlSlo);
                    }
                    catch (MultipleIdpSsoDescriptorException)
                    {
                        multipleIdpSsoDescriptor = true;
                    }
                    if (multipleIdpSsoDescriptor)
                    {
                        yield return new BrokenRule(entity, () => QRS.repository_core_validation_saml_multiple_idp_sso_descriptors);
                    }
                    if (idpEntityDescriptor != null)
                    {
                        // Every signing and encryption certificate is checked, and each failing
                        // one yields its own rule, so two bad signing certificates give two
                        // identical rules.
                        if (idpEntityDescriptor.SigningCertificates.Count > 0)
                        {
                            foreach (X509Certificate2 cert in idpEntityDescriptor.SigningCertificates)
                            {
                                if (!this.IsValidCertificate(cert))
                                {
                                    yield return new BrokenRule(entity, () => QRS.repository_core_validation_saml_invalid_signing_certificate);
                                }
                            }
                        }
                        if (idpEntityDescriptor.EncryptionCertificates.Count > 0)
                        {
                            foreach (X509Certificate2 encryptionCertificate in idpEntityDescriptor.EncryptionCertificates)
                            {
                                if (!this.IsValidCertificate(encryptionCertificate))
                                {
                                    yield return new BrokenRule(entity, () => QRS.repository_core_validation_saml_invalid_encrypting_certificate);
                                }
                            }
                        }
                        // At most one of these three SSO endpoint rules is yielded. The redirect
                        // URL is checked only when the POST URL is absent or valid, for example a
                        // bad POST URL hides a bad redirect URL.
                        if (idpEntityDescriptor.HttpPostLocation == null && idpEntityDescriptor.HttpRedirectLocation == null)
                        {
                            yield return new BrokenRule(entity, () => QRS.repository_core_validation_saml_missing_post_redirect_sso);
                        }
                        else if (idpEntityDescriptor.HttpPostLocation != null && !PersistenceValidator<VirtualProxyConfig>.URLIsValid(idpEntityDescriptor.HttpPostLocation, false))
                        {
                            yield return new BrokenRule(entity, () => QRS.repository_core_validation_saml_invalid_post_url_sso);
                        }
                        else if (idpEntityDescriptor.HttpRedirectLocation != null && !PersistenceValidator<VirtualProxyConfig>.URLIsValid(idpEntityDescriptor.HttpRedirectLocation, false))
                        {
                            yield return new BrokenRule(entity, () => QRS.repository_core_validation_saml_invalid_redirect_url_sso);
                        }
                        // The logout redirect URL is checked only when single logout is on and the
                        // metadata has such a URL; a missing URL is not a rule.
                        if (entity.SamlSlo && idpEntityDescriptor.HttpRedirectLocationSingleLogout != null && !PersistenceValidator<VirtualProxyConfig>.URLIsValid(idpEntityDescriptor.HttpRedirectLocationSingleLogout, false))
                        {
                            yield return new BrokenRule(entity, () => QRS.repository_core_validation_saml_invalid_redirect_url_slo);
                        }
                    }
                }
                else
                {
                    // This path parses the original metadata text again, without RoleDescriptor
                    // elements removed, and turns each schema error and then each warning into a
                    // rule carrying the schema message.
                    ISamlValidator samlValidator = this.ValidMetadataSamlValidator(entity.SamlMetadataIdP);
                    foreach (XmlSchemaException error in samlValidator.Errors())
                    {
                        yield return new BrokenRule(entity, () => error.Message);
                    }
                    foreach (XmlSchemaException warning in samlValidator.Warnings())
                    {
                        yield return new BrokenRule(entity, () => warning.Message);
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// Builds a chain with no revocation lookup and accepts an unknown root, so self-signed
        /// certificates can pass; other chain problems, such as an expired certificate, still make
        /// Build return false.
        /// </summary>
        private bool IsValidCertificate(X509Certificate2 cert)
        {
            using (X509Chain chain = new X509Chain())
            {
                // The policy is replaced before Build, since Build applies the policy set on the
                // chain at that moment.
                chain.ChainPolicy = new X509ChainPolicy
                {
                    RevocationMode = X509RevocationMode.NoCheck,
                    VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority
                };
                return chain.Build(cert);
            }
        }

        /// <summary>
        /// Same rule as for JWT attributes: case-insensitive duplicate names give a single rule for
        /// the first duplicate group's first item.
        /// </summary>
        private IEnumerable<IBrokenRule> ValidateSamlAttributes(IList<VirtualProxyConfigSamlAttributeMapItem> samlAttributes)
        {
            if (samlAttributes.Count > 0)
            {
                // Grouping keys are uppercased with the invariant culture, so the result does not
                // depend on the server's culture.
                List<IGrouping<string, VirtualProxyConfigSamlAttributeMapItem>> source = (from @group in samlAttributes.GroupBy((VirtualProxyConfigSamlAttributeMapItem item) => item.SenseAttribute.ToUpperInvariant())
                    where @group.Count() > 1
                    select @group).ToList();
                if (source.Any())
                {
                    VirtualProxyConfigSamlAttributeMapItem attributeMapItem = source.FirstOrDefault().FirstOrDefault();
                    yield return new BrokenRule(attributeMapItem, new LocalizedResource(() => QRS.repository_core_proxyservice_saml_attribute_duplicate_attribute, new object[]
					{
						attributeMapItem.SenseAttribute
					}));
                }
            }
        }

        /// <summary>
        /// Returns a schema validator holding the errors and warnings found in the metadata. It
        /// returns null for empty input or when parsing or validation throws.
        /// </summary>
        private ISamlValidator ValidMetadataSamlValidator(string samlMetadataXml)
        {
            if (string.IsNullOrEmpty(samlMetadataXml))
            {
                return null;
            }
            try
            {
                XmlDocument samlMetadataXmlDocument = VirtualProxyConfigValidatorExtended.GetXml(samlMetadataXml);
                ISamlValidator samlValidator = this._samlValidatorFactory.Create();
                samlValidator.Validate(samlMetadataXmlDocument);
                return samlValidator;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// True only when the text parses as XML and passes IsSamlMetadataStructureValid; any
        /// exception in either step returns false.
        /// </summary>
        private bool IsValidSamlMetadata(string samlMetadataXml)
        {
            try
            {
                XmlDocument samlMetadataXmlDocument = VirtualProxyConfigValidatorExtended.GetXml(samlMetadataXml);
                if (!this.IsSamlMetadataStructureValid(samlMetadataXmlDocument.DocumentElement))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Empty or null input counts as valid XML here, and any exception from parsing counts as
        /// invalid.
        /// </summary>
        private static bool IsValidXml(string samlMetadataXml)
        {
            if (string.IsNullOrEmpty(samlMetadataXml))
            {
                return true;
            }
            try
            {
                VirtualProxyConfigValidatorExtended.GetXml(samlMetadataXml);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the string into a new document each time, so callers that change the tree, such
        /// as CleanXml, do not affect each other.
        /// </summary>
        private static XmlDocument GetXml(string samlMetadataXml)
        {
            // With no resolver, external resources referenced by the document, such as a DTD, are
            // not fetched while loading.
            XmlDocument xmlDocument = new XmlDocument
            {
                XmlResolver = null
            };
            xmlDocument.LoadXml(samlMetadataXml);
            return xmlDocument;
        }

        /// <summary>
        /// The metadata may have either an EntitiesDescriptor or an EntityDescriptor root, and must
        /// also pass the SAML schema validator.
        /// </summary>
        private bool IsSamlMetadataStructureValid(XmlElement samlMetadataXmlDocument)
        {
            IEntitiesDescriptor entitiesDescriptor = this._entitiesDescriptorFactory.Create();
            IEntityDescriptor entityDescriptor = this._entityDescriptorFactory.Create();
            ISamlValidator samlValidator = this._samlValidatorFactory.Create();
            // RoleDescriptor elements are removed from this parsed copy before both structure and
            // schema checks, so their content never causes a failure here.
            VirtualProxyConfigValidatorExtended.CleanXml(samlMetadataXmlDocument);
            // The schema validator gets the owner document, so it sees the whole cleaned tree, not
            // just the root element.
            return (entitiesDescriptor.IsValid(samlMetadataXmlDocument) || entityDescriptor.IsValid(samlMetadataXmlDocument)) && samlValidator.Validate(samlMetadataXmlDocument.OwnerDocument);
        }

        /// <summary>
        /// Removes every RoleDescriptor element at any depth, matched by local name so any
        /// namespace prefix is covered.
        /// </summary>
        private static void CleanXml(XmlElement samlMetadataXmlDocument)
        {
            // The matches are copied to a list first, so removing nodes does not change the
            // collection being looped over.
            foreach (XmlNode xmlNode in samlMetadataXmlDocument.SelectNodes("//*[local-name()='RoleDescriptor']").Cast<XmlNode>().ToList())
            {
            	xmlNode.ParentNode.RemoveChild(xmlNode);
            }
        }

        /// <summary>
        /// Checks each proxy service the entity is linked to and stops at the first one where any
        /// value repeats among the entity and its siblings. A value held by two siblings also
        /// counts, even if the entity's own value differs. No linked services means no rule.
        /// </summary>
        private bool CheckDuplicateSetting<T>(VirtualProxyConfig entity, Func<VirtualProxyConfig, T> propertySelector, Expression<Func<string>> brokenRuleMessage, out BrokenRule brokenRule)
        {
            if (entity.ProxyServiceSettingss != null)
            {
                foreach (ProxyServiceSettings pss in entity.ProxyServiceSettingss)
                {
                    // The selector is applied to the entity and to every sibling of this proxy
                    // service, so a selector that throws on one of them stops the validation.
                    List<T> duplicates = VirtualProxyConfigValidatorExtended.GetPropertyDuplicates(this.GetVirtualProxyConfigSiblings(entity, pss.ID), propertySelector);
                    if (duplicates.Any<T>())
                    {
                        // The message takes the node name of the proxy service and the first
                        // duplicated value, for example the node name and "sales".
                        brokenRule = new BrokenRule(entity, new LocalizedResource(brokenRuleMessage, new object[]
						{
							pss.ProxyService.ServerNodeConfiguration.Name,
							duplicates.First<T>()
						}));
                        return true;
                    }
                }
            }
            brokenRule = null;
            return false;
        }

        /// <summary>
        /// Runs the test on the value and, when it returns true, builds a rule whose only message
        /// argument is that value. Exceptions from the test are not caught here.
        /// </summary>
        private static bool CheckSetting<T>(VirtualProxyConfig entity, T propertyValue, Func<T, bool> forbiddenTest, Expression<Func<string>> brokenRuleMessage, out BrokenRule brokenRule)
        {
            if (forbiddenTest.Invoke(propertyValue))
            {
                brokenRule = new BrokenRule(entity, new LocalizedResource(brokenRuleMessage, new object[]
				{
					propertyValue
				}));
                return true;
            }
            brokenRule = null;
            return false;
        }

        /// <summary>
        /// Unlike CheckSetting, this compares the entity with its stored copy and uses the entity's
        /// prefix as the message argument.
        /// </summary>
        private static bool CheckSettingConsistency(VirtualProxyConfig entity, VirtualProxyConfig persistedEntity, Func<VirtualProxyConfig, VirtualProxyConfig, bool> inconsistencyTest, Expression<Func<string>> brokenRuleMessage, out BrokenRule brokenRule)
        {
            // The result starts as true, so a test that throws counts as an inconsistency and
            // yields a rule.
            bool result = true;
            try
            {
                result = inconsistencyTest.Invoke(entity, persistedEntity);
            }
            catch
            {
            }
            // For example, an entity whose header mode and method both changed makes
            // GetAuthenticationMethod throw, the result stays true, and a rule is built.
            if (result)
            {
                // The message argument is the entity's prefix, so the rule identifies which proxy
                // is affected.
                brokenRule = new BrokenRule(entity, new LocalizedResource(brokenRuleMessage, new object[]
				{
					entity.Prefix
				}));
                return true;
            }
            brokenRule = null;
            return false;
        }

        /// <summary>
        /// Returns true with the text between the brackets when the whole value is bracketed, for
        /// example "[My Dir]" gives "My Dir"; otherwise returns false with a null output.
        /// </summary>
        private bool TryParseStaticProperty(string property, out string staticProperty)
        {
            staticProperty = null;
            // An empty string simply fails to match; the regex needs at least one character
            // between the brackets.
            Match match = VirtualProxyConfigValidatorExtended._staticPropertyPattern.Match(property);
            if (!match.Groups["staticprop"].Success)
            {
                return false;
            }
            staticProperty = match.Groups["staticprop"].Value;
            return true;
        }

        /// <summary>
        /// When the signing algorithm is anything but SHA1, finds proxy service settings that
        /// contain this entity and have no SSL browser certificate thumbprint. The rule names the
        /// ID of the first such settings.
        /// </summary>
        private bool CheckSamlSigningAlgorithmAgainstProxySettings(VirtualProxyConfig entity, Expression<Func<string>> brokenRuleMessage, out BrokenRule brokenRule)
        {
            if (entity.SamlAttributeSigningAlgorithm != SamlAttributeSigningAlgorithmEnum.SHA1)
            {
                // The filter runs inside the repository query, and uint.MaxValue is passed as the
                // limit so that all matching settings are returned.
                IList<ProxyServiceSettings> incompatibleSettings = (from x in this._repositoryFactory.GetModelRepository<ProxyServiceSettings>().GetAll((ProxyServiceSettings x) => string.IsNullOrEmpty(x.SslBrowserCertificateThumbprint) && x.VirtualProxies.Any((VirtualProxyConfig vp) => vp.ID == entity.ID), false, uint.MaxValue, new Expression<Func<ProxyServiceSettings, object>>[0])
                    select x).ToList<ProxyServiceSettings>();
                if (incompatibleSettings.Any())
                {
                    brokenRule = new BrokenRule(entity, new LocalizedResource(brokenRuleMessage, new object[]
					{
						incompatibleSettings.First<ProxyServiceSettings>().ID
					}));
                    return true;
                }
            }
            brokenRule = null;
            return false;
        }

        /// <summary>
        /// A proxy marked as default must satisfy LockoutImpossible; otherwise one rule is
        /// returned.
        /// </summary>
        private static bool CheckDefaultVirtualProxy(VirtualProxyConfig entity, out BrokenRule brokenRule)
        {
            if (entity.DefaultVirtualProxy && !LockoutImpossible(entity))
            {
                brokenRule = new BrokenRule(entity, () => QRS.repository_core_proxyservice_defaultvirtualproxy_forbiddensetting);
                return true;
            }
            brokenRule = null;
            return false;
        }

        /// <summary>
        /// True only when all five conditions hold: no authentication module redirect URI, no
        /// session module base URI, header mode None, method Ntlm and no session cookie domain.
        /// </summary>
        private static bool LockoutImpossible(VirtualProxyConfig virtualProxy)
        {
            return string.IsNullOrEmpty(virtualProxy.AuthenticationModuleRedirectUri) && string.IsNullOrEmpty(virtualProxy.SessionModuleBaseUri) && virtualProxy.HeaderAuthenticationMode == HeaderAuthenticationModeEnum.None && virtualProxy.AuthenticationMethod == AuthenticationMethodEnum.Ntlm && string.IsNullOrEmpty(virtualProxy.SessionCookieDomain);
        }

        /// <summary>
        /// Matches a reserved word exactly or as the first path segment, ignoring case. If "abc"
        /// were reserved, "ABC" and "abc/x" match but "abcd" does not.
        /// </summary>
        private static bool IsVirtualProxyPrefixReserved(string prefix)
        {
            return ProxySubpaths.ForbiddenVirtualProxyPrefixes.Any((string fvpp) => prefix.Equals(fvpp, StringComparison.OrdinalIgnoreCase) || prefix.StartsWith(fvpp + "/", StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsVirtualProxyPrefixValidInUrl(string prefix)
        {
            // The || lets an empty prefix pass before the slash and URL tests run.
            return prefix.Length == 0 || !prefix.StartsWith("/", StringComparison.Ordinal) && !prefix.EndsWith("/", StringComparison.Ordinal) && PersistenceValidator<VirtualProxyConfig>.URLIsValid(string.Format(CultureInfo.InvariantCulture, "http://host/{0}/something/", new object[]
			{
				prefix
			}), false);
        }

        /// <summary>
        /// The pattern must match the regex, and the separator between "$ud" and "$id" must not
        /// contain either token and must hold an even number of backslashes.
        /// </summary>
        private static bool IsValidDynamicHeaderUserDirectory(string pattern)
        {
            Match match = VirtualProxyConfigValidatorExtended._dynamicHeaderUserDirectoryPatternValidator.Match(pattern);
            if (!match.Success)
            {
                return false;
            }
            // Only one of sep1 and sep2 succeeds, depending on which token comes first. The
            // separator is lowercased so that "$ID" or "$Ud" inside it is also caught.
            string separator = (match.Groups["sep1"].Success ? match.Groups["sep1"].Value : match.Groups["sep2"].Value).ToLowerInvariant();
            if (separator.Contains("$id") || separator.Contains("$ud"))
            {
                return false;
            }
            // The flag flips on each backslash, so it ends true for an odd count: "\" fails, "\\"
            // passes, and "-" with no backslash passes.
            bool startsWithBackSlash = false;
            using (IEnumerator<char> enumerator = separator.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    char c = enumerator.Current;
                    if (c == '\\')
                    {
                        startsWithBackSlash = !startsWithBackSlash;
                    }
                }
            }
            return !startsWithBackSlash;
        }

        /// <summary>
        /// The regex is built only to see whether the constructor accepts the pattern; the object
        /// is discarded.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Text.RegularExpressions.Regex")]
        private static bool ValidRegexPattern(string pattern)
        {
            try
            {
                new Regex(pattern);
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Parses the header text and returns true if no HttpHeaderParserException is thrown; the
        /// parsed result is not kept.
        /// </summary>
        private bool ValidHttpHeaders(string headersString)
        {
            try
            {
                // The second argument is passed as false in every call from this class.
                this._httpHeaderParser.Parse(headersString, false);
                return true;
            }
            catch (HttpHeaderParserException)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns each value that appears more than once in the list, once per value. For example,
        /// prefixes "a", "b", "a", "a" give ["a"].
        /// </summary>
        private static List<T> GetPropertyDuplicates<T>(IEnumerable<VirtualProxyConfig> virtualProxies, Func<VirtualProxyConfig, T> propertySelector)
        {
            return (from x in virtualProxies.Select(propertySelector)
                    group x by x
                    into g
                    where g.Count<T>() > 1
                    select g).Select((IGrouping<T, T> g) => g.Key).ToList<T>();
        }

        /// <summary>
        /// Returns the entity first, then siblings pending in the open transaction, then stored
        /// siblings whose IDs are not yet in the list. Pending copies therefore win over stored
        /// copies of the same proxy.
        /// </summary>
        private IEnumerable<VirtualProxyConfig> GetVirtualProxyConfigSiblings(VirtualProxyConfig entity, Guid proxyServiceSettingsId)
        {
            // A sibling is any other proxy, by ID, whose proxy service list contains the given
            // proxy service ID; proxies with no service list are never siblings.
            Func<VirtualProxyConfig, bool> isVirtualProxySibling = (VirtualProxyConfig vp) => vp.ID != entity.ID && vp.ProxyServiceSettingss != null && vp.ProxyServiceSettingss.Any((ProxyServiceSettings pss) => pss.ID == proxyServiceSettingsId);
            List<VirtualProxyConfig> vps = new List<VirtualProxyConfig>();
            vps.Add(entity);
            // Outside a transaction only stored proxies are used.
            if (this._transactionUtility.IsInTransaction)
            {
                IEnumerable<VirtualProxyConfig> items = this._transactionUtility.FindItems<VirtualProxyConfig>((VirtualProxyConfig vp) => isVirtualProxySibling(vp));
                vps.AddRange(items);
            }
            // All stored proxies are loaded and filtered in memory. vps.All excludes both the
            // entity itself and proxies already added from the transaction.
            IEnumerable<VirtualProxyConfig> virtualProxies = from vp in this._repositoryFactory.GetModelRepository<VirtualProxyConfig>().GetAll(null, false, uint.MaxValue, new Expression<Func<VirtualProxyConfig, object>>[0])
			where isVirtualProxySibling(vp) && vps.All((VirtualProxyConfig x) => x.ID != vp.ID)
			select vp;
            vps.AddRange(virtualProxies);
            return vps;
        }

        /// <summary>
        /// True for a new entity, or when at least one of header mode and authentication method
        /// matches the stored entity; both changing at once is refused.
        /// </summary>
        private bool IsAuthenticationMethodBackwardCompatible(VirtualProxyConfig entity, VirtualProxyConfig persistedEntity)
        {
            return persistedEntity == null || entity.HeaderAuthenticationMode == persistedEntity.HeaderAuthenticationMode || entity.AuthenticationMethod == persistedEntity.AuthenticationMethod;
        }

        /// <summary>
        /// Resolves the effective method from the legacy header mode and the method field. On
        /// update, a change to only the header mode maps None to Ntlm and the two directory modes
        /// to their header methods; otherwise the sent method wins. On insert, Ntlm is refined by
        /// the header mode, and any other method needs mode None. Other combinations throw
        /// ValidationException.
        /// </summary>
        public static AuthenticationMethodEnum GetAuthenticationMethod(VirtualProxyConfig entity, VirtualProxyConfig persistedEntity)
        {
            if (persistedEntity != null)
            {
                if (entity.AuthenticationMethod == persistedEntity.AuthenticationMethod && entity.HeaderAuthenticationMode != persistedEntity.HeaderAuthenticationMode)
                {
                    // Modes outside the three listed, such as NotApplicable, throw when they are
                    // the only changed field.
                    switch (entity.HeaderAuthenticationMode)
                    {
                        case HeaderAuthenticationModeEnum.None:
                            return AuthenticationMethodEnum.Ntlm;
                        case HeaderAuthenticationModeEnum.StaticUserDirectory:
                            return AuthenticationMethodEnum.HeaderStaticUserDirectory;
                        case HeaderAuthenticationModeEnum.DynamicUserDirectory:
                            return AuthenticationMethodEnum.HeaderDynamicUserDirectory;
                        default:
                            throw new ValidationException();
                    }
                }
                // This branch and the next return the same value and differ only in whether the
                // method changed.
                if (entity.HeaderAuthenticationMode == persistedEntity.HeaderAuthenticationMode && entity.AuthenticationMethod != persistedEntity.AuthenticationMethod)
                {
                    return entity.AuthenticationMethod;
                }
                if (entity.HeaderAuthenticationMode == persistedEntity.HeaderAuthenticationMode && entity.AuthenticationMethod == persistedEntity.AuthenticationMethod)
                {
                    return entity.AuthenticationMethod;
                }
                throw new ValidationException();
            }
            else
            {
                // For a new entity, Ntlm with header mode StaticUserDirectory resolves to
                // HeaderStaticUserDirectory.
                if (entity.AuthenticationMethod == AuthenticationMethodEnum.Ntlm)
                {
                    switch (entity.HeaderAuthenticationMode)
                    {
                        case HeaderAuthenticationModeEnum.None:
                            return AuthenticationMethodEnum.Ntlm;
                        case HeaderAuthenticationModeEnum.StaticUserDirectory:
                            return AuthenticationMethodEnum.HeaderStaticUserDirectory;
                        case HeaderAuthenticationModeEnum.DynamicUserDirectory:
                            return AuthenticationMethodEnum.HeaderDynamicUserDirectory;
                        default:
                            throw new ValidationException();
                    }
                }
                // A new entity with a non-Ntlm method is accepted only with header mode None, so,
                // for example, SAML with NotApplicable throws.
                if (entity.HeaderAuthenticationMode == HeaderAuthenticationModeEnum.None)
                {
                    return entity.AuthenticationMethod;
                }
                throw new ValidationException();
            }
        }

        /// <summary>
        /// The reverse of GetAuthenticationMethod: it works out the header mode from the two fields
        /// and, on update, from which field changed. SAML, JWT and OIDC map to NotApplicable.
        /// Combinations that cannot be resolved throw ValidationException.
        /// </summary>
        public static HeaderAuthenticationModeEnum GetHeaderAuthenticationMode(VirtualProxyConfig entity, VirtualProxyConfig persistedEntity)
        {
            if (persistedEntity != null)
            {
                if (entity.AuthenticationMethod == persistedEntity.AuthenticationMethod && entity.HeaderAuthenticationMode != persistedEntity.HeaderAuthenticationMode)
                {
                    return entity.HeaderAuthenticationMode;
                }
                // A method value outside the listed cases leaves the switch, fails the next check
                // because the method changed, and reaches the throw.
                if (entity.HeaderAuthenticationMode == persistedEntity.HeaderAuthenticationMode && entity.AuthenticationMethod != persistedEntity.AuthenticationMethod)
                {
                    switch (entity.AuthenticationMethod)
                    {
                        case AuthenticationMethodEnum.Ntlm:
                            return HeaderAuthenticationModeEnum.None;
                        case AuthenticationMethodEnum.HeaderStaticUserDirectory:
                            return HeaderAuthenticationModeEnum.StaticUserDirectory;
                        case AuthenticationMethodEnum.HeaderDynamicUserDirectory:
                            return HeaderAuthenticationModeEnum.DynamicUserDirectory;
                        case AuthenticationMethodEnum.SAML:
                        case AuthenticationMethodEnum.JWT:
                        case AuthenticationMethodEnum.OIDC:
                            return HeaderAuthenticationModeEnum.NotApplicable;
                    }
                }
                if (entity.HeaderAuthenticationMode == persistedEntity.HeaderAuthenticationMode && entity.AuthenticationMethod == persistedEntity.AuthenticationMethod)
                {
                    return entity.HeaderAuthenticationMode;
                }
                throw new ValidationException();
            }
            else
            {
                // For a new Ntlm entity the header mode is taken as sent, including None.
                if (entity.AuthenticationMethod == AuthenticationMethodEnum.Ntlm)
                {
                    return entity.HeaderAuthenticationMode;
                }
                // A new entity with a non-Ntlm method and header mode None takes its mode from the
                // method, for example JWT gives NotApplicable.
                if (entity.HeaderAuthenticationMode == HeaderAuthenticationModeEnum.None)
                {
                    switch (entity.AuthenticationMethod)
                    {
                        case AuthenticationMethodEnum.Ntlm:
                            return HeaderAuthenticationModeEnum.None;
                        case AuthenticationMethodEnum.HeaderStaticUserDirectory:
                            return HeaderAuthenticationModeEnum.StaticUserDirectory;
                        case AuthenticationMethodEnum.HeaderDynamicUserDirectory:
                            return HeaderAuthenticationModeEnum.DynamicUserDirectory;
                        case AuthenticationMethodEnum.SAML:
                        case AuthenticationMethodEnum.JWT:
                        case AuthenticationMethodEnum.OIDC:
                            return HeaderAuthenticationModeEnum.NotApplicable;
                    }
                }
                throw new ValidationException();
            }
        }
    }
}
