/*
 * Checks a virtual proxy configuration before it is persisted and reports each failing check as a
 * lazily produced sequence of broken rules, without stopping at the first. The override first
 * tests the entity's own fields: string length caps, a character-set pattern for the prefix, URL
 * and scheme checks on each URI field, header-name checks, and an inclusive numeric range for the
 * inactivity timeout. It then passes each item of the custom property, SAML, JWT and OIDC
 * attribute map collections to the injected validator for that item type. Finally it asks the
 * custom properties validator to check the entity as a whole. The five collaborators are supplied
 * once through the constructor and only read after that.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Garvovex.Sense.Common;
using Repository.Core.Exceptions;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;


namespace Repository.Core.Validation
{
    /// <summary>
    /// Supplies only the ValidatePersistence override. URLIsValid and HttpHeaderNameIsValid are
    /// called unqualified and are not declared in this class, so they are inherited from the base
    /// type.
    /// </summary>
    internal class VirtualProxyConfigValidator : PersistenceValidator<VirtualProxyConfig>
    {
        #region Fields

        /// <summary>
        /// Validates one CustomPropertyValue at a time from entity.CustomProperties. It is distinct
        /// from _customPropertiesValidator, which is given the whole entity.
        /// </summary>
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        /// <summary>
        /// The three attribute map validators each see one map item at a time, together with the
        /// same persistence operation the entity is being validated for.
        /// </summary>
        private readonly IEntityValidator<VirtualProxyConfigSamlAttributeMapItem> _validatorSamlAttributeMap;
        private readonly IEntityValidator<VirtualProxyConfigJwtAttributeMapItem> _validatorJwtAttributeMap;
        private readonly IEntityValidator<VirtualProxyConfigOidcAttributeMapItem> _validatorOidcAttributeMap;
        /// <summary>
        /// Called last, with the whole VirtualProxyConfig rather than a single item, so its rules
        /// close the sequence.
        /// </summary>
        private readonly ICustomPropertiesValidator _customPropertiesValidator;

        #endregion

        #region ValidatePersistence Override

        /// <summary>
        /// The body uses yield return, so nothing runs until the caller enumerates the result, and
        /// each new enumeration re-runs every check against the entity's current values. The checks
        /// are independent, so one field can produce several rules. For example, a 150-character
        /// prefix containing a space breaks both the length cap and the pattern and yields two
        /// rules. Only the child validators receive operation; the field checks below apply the
        /// same way to every operation.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(VirtualProxyConfig entity,
            ValidatorPersistenceOperation operation)
        {
            // A null prefix skips the cap, and an empty string has length 0 and passes it. The
            // limit is inclusive: 100 characters pass and 101 fail.
            if (entity.Prefix != null && entity.Prefix.Length > 100)
            {
                // BrokenRule gets the PascalCase property name, while the message argument is the
                // camelCase form, so keep both in step when renaming a field. The lambda is passed
                // unevaluated, so the resource text is read only when LocalizedResource invokes
                // it.
                yield return new BrokenRule(entity, "Prefix",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "prefix"));
            }
            // Null and empty prefixes skip the pattern. Otherwise the whole string must be one or
            // more letters, digits, slashes, underscores, dots, hyphens or tildes, with case
            // ignored. For example, "Sales/eu-1" passes, while "sales proxy" fails on the space.
            if (!string.IsNullOrEmpty(entity.Prefix) && !Regex.IsMatch(entity.Prefix, @"^[a-z0-9\/_\.\-~]+$", RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(entity, "Prefix",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "prefix"));
            }
            // The description is capped at 500 characters, and its content is not checked.
            if (entity.Description != null && entity.Description.Length > 500)
            {
                yield return new BrokenRule(entity, "Description",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "description"));
            }
            // Every URI field goes through the same three steps: a 1024-character cap, the
            // inherited URL check, and then an http or https scheme pattern. The same sequence
            // repeats below for the session, load balancing, SAML host, magic link and OIDC
            // endpoint URIs.
            if (entity.AuthenticationModuleRedirectUri != null && entity.AuthenticationModuleRedirectUri.Length > 1024)
            {
                yield return new BrokenRule(entity, "AuthenticationModuleRedirectUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "authenticationModuleRedirectUri"));
            }
            // Called even when the value is null or empty, so URLIsValid and the true passed to it
            // decide how those values are treated, not this method.
            if (!URLIsValid(entity.AuthenticationModuleRedirectUri, true))
            {
                yield return new BrokenRule(entity, "AuthenticationModuleRedirectUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "authenticationModuleRedirectUri"));
            }
            if (!string.IsNullOrEmpty(entity.AuthenticationModuleRedirectUri) && !Regex.IsMatch(entity.AuthenticationModuleRedirectUri, @"^https?:\/\/.+$", RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(entity, "AuthenticationModuleRedirectUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "authenticationModuleRedirectUri"));
            }
            // The session module base URI gets the same cap, helper call and scheme pattern as the
            // redirect URI, each reported under its own property name.
            if (entity.SessionModuleBaseUri != null && entity.SessionModuleBaseUri.Length > 1024)
            {
                yield return new BrokenRule(entity, "SessionModuleBaseUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sessionModuleBaseUri"));
            }
            if (!URLIsValid(entity.SessionModuleBaseUri, true))
            {
                yield return new BrokenRule(entity, "SessionModuleBaseUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sessionModuleBaseUri"));
            }
            // A value that passes the URL helper can still fail here if its scheme is not http or
            // https.
            if (!string.IsNullOrEmpty(entity.SessionModuleBaseUri) && !Regex.IsMatch(entity.SessionModuleBaseUri, @"^https?:\/\/.+$", RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(entity, "SessionModuleBaseUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sessionModuleBaseUri"));
            }
            // The load balancing base URI follows the same three-step URI sequence.
            if (entity.LoadBalancingModuleBaseUri != null && entity.LoadBalancingModuleBaseUri.Length > 1024)
            {
                yield return new BrokenRule(entity, "LoadBalancingModuleBaseUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "loadBalancingModuleBaseUri"));
            }
            if (!URLIsValid(entity.LoadBalancingModuleBaseUri, true))
            {
                yield return new BrokenRule(entity, "LoadBalancingModuleBaseUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "loadBalancingModuleBaseUri"));
            }
            if (!string.IsNullOrEmpty(entity.LoadBalancingModuleBaseUri) && !Regex.IsMatch(entity.LoadBalancingModuleBaseUri, @"^https?:\/\/.+$", RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(entity, "LoadBalancingModuleBaseUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "loadBalancingModuleBaseUri"));
            }
            // The authentication header name is capped at 256 characters before the header-name
            // helper runs on it.
            if (entity.HeaderAuthenticationHeaderName != null && entity.HeaderAuthenticationHeaderName.Length > 256)
            {
                yield return new BrokenRule(entity, "HeaderAuthenticationHeaderName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "headerAuthenticationHeaderName"));
            }
            // Passes true to the header-name helper, while SessionCookieHeaderName below passes
            // false. The flag is the only difference between the two calls.
            if (!HttpHeaderNameIsValid(entity.HeaderAuthenticationHeaderName, true))
            {
                yield return new BrokenRule(entity, "HeaderAuthenticationHeaderName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "headerAuthenticationHeaderName"));
            }
            // Both user directory fields get only a 256-character cap. Any other content passes,
            // including an empty string.
            if (entity.HeaderAuthenticationStaticUserDirectory != null && entity.HeaderAuthenticationStaticUserDirectory.Length > 256)
            {
                yield return new BrokenRule(entity, "HeaderAuthenticationStaticUserDirectory",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "headerAuthenticationStaticUserDirectory"));
            }
            if (entity.HeaderAuthenticationDynamicUserDirectory != null && entity.HeaderAuthenticationDynamicUserDirectory.Length > 256)
            {
                yield return new BrokenRule(entity, "HeaderAuthenticationDynamicUserDirectory",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "headerAuthenticationDynamicUserDirectory"));
            }
            if (!string.IsNullOrEmpty(entity.WindowsAuthenticationEnabledDevicePattern) && entity.WindowsAuthenticationEnabledDevicePattern.Length < 1)
            {
                yield return new BrokenRule(entity, "WindowsAuthenticationEnabledDevicePattern",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "windowsAuthenticationEnabledDevicePattern"));
            }
            // The device pattern is capped at 256 characters. Its text is not compiled or matched
            // as a pattern here.
            if (entity.WindowsAuthenticationEnabledDevicePattern != null && entity.WindowsAuthenticationEnabledDevicePattern.Length > 256)
            {
                yield return new BrokenRule(entity, "WindowsAuthenticationEnabledDevicePattern",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "windowsAuthenticationEnabledDevicePattern"));
            }
            if (!string.IsNullOrEmpty(entity.SessionCookieHeaderName) && entity.SessionCookieHeaderName.Length < 1)
            {
                yield return new BrokenRule(entity, "SessionCookieHeaderName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sessionCookieHeaderName"));
            }
            // The session cookie header name is capped at 256 characters, the same limit as the
            // authentication header name.
            if (entity.SessionCookieHeaderName != null && entity.SessionCookieHeaderName.Length > 256)
            {
                yield return new BrokenRule(entity, "SessionCookieHeaderName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sessionCookieHeaderName"));
            }
            // Called unconditionally with false, so null and empty values also reach the helper
            // and its verdict on them decides the outcome.
            if (!HttpHeaderNameIsValid(entity.SessionCookieHeaderName, false))
            {
                yield return new BrokenRule(entity, "SessionCookieHeaderName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sessionCookieHeaderName"));
            }
            if (!string.IsNullOrEmpty(entity.SessionCookieDomain) && entity.SessionCookieDomain.Length < 1)
            {
                yield return new BrokenRule(entity, "SessionCookieDomain",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sessionCookieDomain"));
            }
            // The session cookie domain gets only a 256-character cap, with no format check.
            if (entity.SessionCookieDomain != null && entity.SessionCookieDomain.Length > 256)
            {
                yield return new BrokenRule(entity, "SessionCookieDomain",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sessionCookieDomain"));
            }
            // Additional response headers are checked only as one string of at most 1024
            // characters. The individual headers inside it are not parsed here.
            if (entity.AdditionalResponseHeaders != null && entity.AdditionalResponseHeaders.Length > 1024)
            {
                yield return new BrokenRule(entity, "AdditionalResponseHeaders",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "additionalResponseHeaders"));
            }
            // The timeout must lie in the range 1 to 71582, inclusive. For example, 0 fails this
            // check, 71583 fails the next one, and each bound reports its own rule.
            if (entity.SessionInactivityTimeout < 1)
            {
                yield return new BrokenRule(entity, "SessionInactivityTimeout",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sessionInactivityTimeout"));
            }
            if (entity.SessionInactivityTimeout > 71582)
            {
                yield return new BrokenRule(entity, "SessionInactivityTimeout",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sessionInactivityTimeout"));
            }
            if (entity.SamlMetadataIdP != null && entity.SamlMetadataIdP.Length < 0)
            {
                yield return new BrokenRule(entity, "SamlMetadataIdP",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "samlMetadataIdP"));
            }
            // SAML metadata and the JWT public key certificate get the largest cap, 100000
            // characters, because they are compared against that larger limit.
            if (entity.SamlMetadataIdP != null && entity.SamlMetadataIdP.Length > 100000)
            {
                yield return new BrokenRule(entity, "SamlMetadataIdP",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "samlMetadataIdP"));
            }
            // The SAML host URI goes through the shared URI sequence: cap, helper and scheme
            // pattern.
            if (entity.SamlHostUri != null && entity.SamlHostUri.Length > 1024)
            {
                yield return new BrokenRule(entity, "SamlHostUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "samlHostUri"));
            }
            if (!URLIsValid(entity.SamlHostUri, true))
            {
                yield return new BrokenRule(entity, "SamlHostUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "samlHostUri"));
            }
            if (!string.IsNullOrEmpty(entity.SamlHostUri) && !Regex.IsMatch(entity.SamlHostUri, @"^https?:\/\/.+$", RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(entity, "SamlHostUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "samlHostUri"));
            }
            if (entity.SamlEntityId != null && entity.SamlEntityId.Length < 0)
            {
                yield return new BrokenRule(entity, "SamlEntityId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "samlEntityId"));
            }
            // The identifier-like SAML, JWT, magic link and OIDC fields from here on are capped at
            // 255, one less than the 256 used for the header and directory fields above. Because
            // the comparison uses >, the limit itself is allowed.
            if (entity.SamlEntityId != null && entity.SamlEntityId.Length > 255)
            {
                yield return new BrokenRule(entity, "SamlEntityId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "samlEntityId"));
            }
            if (entity.SamlAttributeUserId != null && entity.SamlAttributeUserId.Length < 0)
            {
                yield return new BrokenRule(entity, "SamlAttributeUserId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "samlAttributeUserId"));
            }
            // The SAML user id attribute is only length-checked.
            if (entity.SamlAttributeUserId != null && entity.SamlAttributeUserId.Length > 255)
            {
                yield return new BrokenRule(entity, "SamlAttributeUserId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "samlAttributeUserId"));
            }
            if (entity.SamlAttributeUserDirectory != null && entity.SamlAttributeUserDirectory.Length < 0)
            {
                yield return new BrokenRule(entity, "SamlAttributeUserDirectory",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "samlAttributeUserDirectory"));
            }
            // The SAML user directory attribute is only length-checked, with the same 255 cap.
            if (entity.SamlAttributeUserDirectory != null && entity.SamlAttributeUserDirectory.Length > 255)
            {
                yield return new BrokenRule(entity, "SamlAttributeUserDirectory",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "samlAttributeUserDirectory"));
            }
            if (entity.JwtAttributeUserId != null && entity.JwtAttributeUserId.Length < 0)
            {
                yield return new BrokenRule(entity, "JwtAttributeUserId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "jwtAttributeUserId"));
            }
            // The JWT user id attribute gets the 255 cap and no content check.
            if (entity.JwtAttributeUserId != null && entity.JwtAttributeUserId.Length > 255)
            {
                yield return new BrokenRule(entity, "JwtAttributeUserId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "jwtAttributeUserId"));
            }
            if (entity.JwtAttributeUserDirectory != null && entity.JwtAttributeUserDirectory.Length < 0)
            {
                yield return new BrokenRule(entity, "JwtAttributeUserDirectory",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "jwtAttributeUserDirectory"));
            }
            // The JWT user directory attribute gets the 255 cap and no content check.
            if (entity.JwtAttributeUserDirectory != null && entity.JwtAttributeUserDirectory.Length > 255)
            {
                yield return new BrokenRule(entity, "JwtAttributeUserDirectory",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "jwtAttributeUserDirectory"));
            }
            if (entity.JwtAudience != null && entity.JwtAudience.Length < 0)
            {
                yield return new BrokenRule(entity, "JwtAudience",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "jwtAudience"));
            }
            // The JWT audience gets the 255 cap. Its value is not compared against anything else
            // on the entity.
            if (entity.JwtAudience != null && entity.JwtAudience.Length > 255)
            {
                yield return new BrokenRule(entity, "JwtAudience",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "jwtAudience"));
            }
            if (entity.JwtPublicKeyCertificate != null && entity.JwtPublicKeyCertificate.Length < 0)
            {
                yield return new BrokenRule(entity, "JwtPublicKeyCertificate",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "jwtPublicKeyCertificate"));
            }
            // The certificate text is only measured, and it is not parsed as a certificate here.
            if (entity.JwtPublicKeyCertificate != null && entity.JwtPublicKeyCertificate.Length > 100000)
            {
                yield return new BrokenRule(entity, "JwtPublicKeyCertificate",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "jwtPublicKeyCertificate"));
            }
            // The magic link host URI goes through the shared URI sequence.
            if (entity.MagicLinkHostUri != null && entity.MagicLinkHostUri.Length > 1024)
            {
                yield return new BrokenRule(entity, "MagicLinkHostUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "magicLinkHostUri"));
            }
            if (!URLIsValid(entity.MagicLinkHostUri, true))
            {
                yield return new BrokenRule(entity, "MagicLinkHostUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "magicLinkHostUri"));
            }
            // A relative value such as "/login" fails here because the pattern requires a scheme
            // at the start.
            if (!string.IsNullOrEmpty(entity.MagicLinkHostUri) && !Regex.IsMatch(entity.MagicLinkHostUri, @"^https?:\/\/.+$", RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(entity, "MagicLinkHostUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "magicLinkHostUri"));
            }
            if (entity.MagicLinkFriendlyName != null && entity.MagicLinkFriendlyName.Length < 0)
            {
                yield return new BrokenRule(entity, "MagicLinkFriendlyName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "magicLinkFriendlyName"));
            }
            // The magic link friendly name gets the 255 cap.
            if (entity.MagicLinkFriendlyName != null && entity.MagicLinkFriendlyName.Length > 255)
            {
                yield return new BrokenRule(entity, "MagicLinkFriendlyName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "magicLinkFriendlyName"));
            }
            if (entity.OidcConfigurationEndpointUri != null && entity.OidcConfigurationEndpointUri.Length > 1024)
            {
                yield return new BrokenRule(entity, "OidcConfigurationEndpointUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcConfigurationEndpointUri"));
            }
            // The OIDC configuration endpoint goes through the same helper and scheme steps as the
            // other URI fields.
            if (!URLIsValid(entity.OidcConfigurationEndpointUri, true))
            {
                yield return new BrokenRule(entity, "OidcConfigurationEndpointUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcConfigurationEndpointUri"));
            }
            if (!string.IsNullOrEmpty(entity.OidcConfigurationEndpointUri) && !Regex.IsMatch(entity.OidcConfigurationEndpointUri, @"^https?:\/\/.+$", RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(entity, "OidcConfigurationEndpointUri",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcConfigurationEndpointUri"));
            }
            if (entity.OidcClientId != null && entity.OidcClientId.Length < 0)
            {
                yield return new BrokenRule(entity, "OidcClientId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcClientId"));
            }
            // The OIDC client, realm, scope and attribute-name fields that follow each get only
            // the 255-character cap.
            if (entity.OidcClientId != null && entity.OidcClientId.Length > 255)
            {
                yield return new BrokenRule(entity, "OidcClientId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcClientId"));
            }
            if (entity.OidcClientSecret != null && entity.OidcClientSecret.Length < 0)
            {
                yield return new BrokenRule(entity, "OidcClientSecret",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcClientSecret"));
            }
            if (entity.OidcClientSecret != null && entity.OidcClientSecret.Length > 255)
            {
                yield return new BrokenRule(entity, "OidcClientSecret",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcClientSecret"));
            }
            if (entity.OidcRealm != null && entity.OidcRealm.Length < 0)
            {
                yield return new BrokenRule(entity, "OidcRealm",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcRealm"));
            }
            if (entity.OidcRealm != null && entity.OidcRealm.Length > 255)
            {
                yield return new BrokenRule(entity, "OidcRealm",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcRealm"));
            }
            if (entity.OidcAttributeSub != null && entity.OidcAttributeSub.Length < 0)
            {
                yield return new BrokenRule(entity, "OidcAttributeSub",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributeSub"));
            }
            if (entity.OidcAttributeSub != null && entity.OidcAttributeSub.Length > 255)
            {
                yield return new BrokenRule(entity, "OidcAttributeSub",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributeSub"));
            }
            if (entity.OidcAttributeName != null && entity.OidcAttributeName.Length < 0)
            {
                yield return new BrokenRule(entity, "OidcAttributeName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributeName"));
            }
            if (entity.OidcAttributeName != null && entity.OidcAttributeName.Length > 255)
            {
                yield return new BrokenRule(entity, "OidcAttributeName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributeName"));
            }
            if (entity.OidcAttributeGroups != null && entity.OidcAttributeGroups.Length < 0)
            {
                yield return new BrokenRule(entity, "OidcAttributeGroups",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributeGroups"));
            }
            if (entity.OidcAttributeGroups != null && entity.OidcAttributeGroups.Length > 255)
            {
                yield return new BrokenRule(entity, "OidcAttributeGroups",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributeGroups"));
            }
            if (entity.OidcAttributeEmail != null && entity.OidcAttributeEmail.Length < 0)
            {
                yield return new BrokenRule(entity, "OidcAttributeEmail",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributeEmail"));
            }
            if (entity.OidcAttributeEmail != null && entity.OidcAttributeEmail.Length > 255)
            {
                yield return new BrokenRule(entity, "OidcAttributeEmail",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributeEmail"));
            }
            if (entity.OidcAttributeClientId != null && entity.OidcAttributeClientId.Length < 0)
            {
                yield return new BrokenRule(entity, "OidcAttributeClientId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributeClientId"));
            }
            if (entity.OidcAttributeClientId != null && entity.OidcAttributeClientId.Length > 255)
            {
                yield return new BrokenRule(entity, "OidcAttributeClientId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributeClientId"));
            }
            if (entity.OidcAttributePicture != null && entity.OidcAttributePicture.Length < 0)
            {
                yield return new BrokenRule(entity, "OidcAttributePicture",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributePicture"));
            }
            if (entity.OidcAttributePicture != null && entity.OidcAttributePicture.Length > 255)
            {
                yield return new BrokenRule(entity, "OidcAttributePicture",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcAttributePicture"));
            }
            if (entity.OidcScope != null && entity.OidcScope.Length < 0)
            {
                yield return new BrokenRule(entity, "OidcScope",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcScope"));
            }
            if (entity.OidcScope != null && entity.OidcScope.Length > 255)
            {
                yield return new BrokenRule(entity, "OidcScope",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "oidcScope"));
            }
            // Declared once and reused as the out target in all four loops. Each inner foreach
            // fully consumes the sequence before the next ValidatePersistence call replaces it, so
            // rules from one item are forwarded before the next item is checked.
            IEnumerable<IBrokenRule> brokenRules;

            // The collections are enumerated directly, so each must be non-null when enumeration
            // reaches this point. An empty collection adds no rules. Child rules come after all
            // the field rules, in collection order.
            foreach (var customProperty in entity.CustomProperties)
            {
                // The child validator reports through its out parameter and receives the operation
                // passed to this method unchanged. Its rules are forwarded as they are.
                _validatorCustomProperties.ValidatePersistence(customProperty, operation, out brokenRules);
                foreach (var brokenRule in brokenRules) yield return brokenRule;
            }
            // SAML attribute map items are checked one at a time, after every custom property
            // item.
            foreach (var samlattributemap in entity.SamlAttributeMap)
            {
                _validatorSamlAttributeMap.ValidatePersistence(samlattributemap, operation, out brokenRules);
                foreach (var brokenRule in brokenRules) yield return brokenRule;
            }
            // JWT attribute map items follow the SAML items.
            foreach (var jwtattributemap in entity.JwtAttributeMap)
            {
                _validatorJwtAttributeMap.ValidatePersistence(jwtattributemap, operation, out brokenRules);
                foreach (var brokenRule in brokenRules) yield return brokenRule;
            }
            // OIDC attribute map items are the last per-item checks.
            foreach (var oidcattributemap in entity.OidcAttributeMap)
            {
                _validatorOidcAttributeMap.ValidatePersistence(oidcattributemap, operation, out brokenRules);
                foreach (var brokenRule in brokenRules) yield return brokenRule;
            }
            // Runs after every per-item check and receives the whole entity, so entity-wide custom
            // property rules come last in the sequence.
            foreach (var brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity)) yield return brokenRule;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The five collaborators are stored in readonly fields, so ValidatePersistence uses the
        /// same instances for the lifetime of this validator.
        /// </summary>
        public VirtualProxyConfigValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            IEntityValidator<VirtualProxyConfigSamlAttributeMapItem> validatorSamlAttributeMap,
            IEntityValidator<VirtualProxyConfigJwtAttributeMapItem> validatorJwtAttributeMap,
            IEntityValidator<VirtualProxyConfigOidcAttributeMapItem> validatorOidcAttributeMap,
            ICustomPropertiesValidator customPropertiesValidator)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _validatorSamlAttributeMap = validatorSamlAttributeMap;
            _validatorJwtAttributeMap = validatorJwtAttributeMap;
            _validatorOidcAttributeMap = validatorOidcAttributeMap;
            _customPropertiesValidator = customPropertiesValidator;
        }
        #endregion
    }
}
