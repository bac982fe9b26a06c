/*
 * Adds cross-field rules for a proxy service on top of the base proxy service validation, whose
 * rules are yielded first. After them come, in fixed order, checks that the five listen ports
 * differ, that exactly one virtual proxy is the default, that session cookie header names and
 * prefixes are unique regardless of case, that a non-default SAML signing algorithm has an SSL
 * browser certificate thumbprint, and that both page templates are base64. Each check is a helper
 * that returns true and sets its out rule when it fails. The virtual-proxy checks first pass the
 * list through RetrieveVirtualProxies, which keeps Entity Framework proxy instances and reloads
 * the rest from the repository by ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    /// <summary>
    /// Class ProxyServiceValidatorExtended.
    /// </summary>
    internal class ProxyServiceValidatorExtended : ProxyServiceValidator
    {
        /// <summary>
        /// Used only by RetrieveVirtualProxies, to get the virtual proxy repository.
        /// </summary>
        private readonly IRepositoryFactoryFacade _repositoryFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProxyServiceValidatorExtended" /> class.
        /// </summary>
        /// <param name="validatorSettings">The validator settings.</param>
        /// <param name="validatorCustomPropertyValue">The validator custom property value.</param>
        /// <param name="customPropertiesValidator">The custom properties validator.</param>
        /// <param name="repositoryServerNodeConfiguration">The repository server node configuration.</param>
        /// <param name="repositoryFactory">The repository factory.</param>
        public ProxyServiceValidatorExtended(IEntityValidator<ProxyServiceSettings> validatorSettings,
            IEntityValidator<CustomPropertyValue> validatorCustomPropertyValue,
            Common.ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration,
            IRepositoryFactoryFacade repositoryFactory)
            : base(validatorCustomPropertyValue, validatorSettings, customPropertiesValidator, repositoryServerNodeConfiguration)
        {
            // Only this dependency is checked here; the others go straight to the base
            // constructor.
            if (repositoryFactory == null)
            {
                throw new ArgumentNullException("repositoryFactory");
            }
            _repositoryFactory = repositoryFactory;
        }

        #region PersistenceValidator<ProxyService> Members

        /// <summary>
        /// Validates the persistence.
        /// </summary>
        /// <param name="entity">The entity to validate.</param>
        /// <param name="operation">The type of persistence operation.</param>
        /// <returns>An enumeration of validation rules.</returns>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(ProxyService entity,
                                                                        ValidatorPersistenceOperation operation)
        {
            // Validate unique constraints.

            IEnumerable<IBrokenRule> rules = base.ValidatePersistence(entity, operation);

            // A null result from the base is treated as no rules.
            if (rules != null)
            {
                foreach (IBrokenRule rule in rules)
                {
                    yield return rule;
                }
            }

            // One out variable is shared by all checks; it is yielded only when its check returned
            // true, so a rule from an earlier check is never yielded twice.
            IBrokenRule brokenRule;

            if (CheckProxyPortDuplicates(entity, out brokenRule))
            {
                yield return brokenRule;
            }

            if (CheckDefaultVirtualProxy(entity, out brokenRule))
            {
                yield return brokenRule;
            }

            // Lowercasing with the invariant culture makes the test case-insensitive: headers
            // "X-Session" and "x-session" collide, and the rule quotes the lowercased value.
            if (CheckDuplicateSetting(entity,
                                      vp => vp.SessionCookieHeaderName.ToLowerInvariant(),
                                      () => QRS.repository_core_proxyservice_nonunique_sessioncookieheadername,
                                      out brokenRule))
            {
                yield return brokenRule;
            }

            if (CheckDuplicateSetting(entity,
                                      vp => vp.Prefix.ToLowerInvariant(),
                                      () => QRS.repository_core_proxyservice_nonunique_virtualproxyprefix,
                                      out brokenRule))
            {
                yield return brokenRule;
            }

            if (CheckVirtualProxySamlSigningAlgorithm(entity, out brokenRule))
            {
                yield return brokenRule;
            }

            if (CheckIfPageTemplatesIsNotBase64Encoded(entity,
                                                       entity.Settings.FormAuthenticationPageTemplate,
                                                       () => QRS.repository_core_validation_formauthenticationpagetemplate_invalid,
                                                       out brokenRule))
            {
                yield return brokenRule;
            }

            if (CheckIfPageTemplatesIsNotBase64Encoded(entity,
                                                       entity.Settings.ErrorPageTemplate,
                                                       () => QRS.repository_core_validation_errorpagetemplate_invalid,
                                                       out brokenRule))
            {
                yield return brokenRule;
            }
        }

        /// <summary>
        /// Returns true only for a non-null template that, once trimmed, Convert.FromBase64String
        /// rejects; the decoded bytes are discarded. A null template passes, and so does an empty
        /// or whitespace-only one, since an empty string decodes to an empty array. For example
        /// "abc" has a length that is not a multiple of four and fails.
        /// </summary>
        private static bool CheckIfPageTemplatesIsNotBase64Encoded(ProxyService entity,
                                                                   string pageTemplate,
                                                                   Expression<Func<string>> brokenRuleMessage,
                                                                   out IBrokenRule brokenRule)
        {
            if (pageTemplate != null)
            {
                pageTemplate = pageTemplate.Trim();
                try
                {
                    Convert.FromBase64String(pageTemplate);
                    brokenRule = null;
                    return false;
                }
                catch
                {
                    // Any exception from decoding counts as not base64.
                    brokenRule = new BrokenRule(entity, brokenRuleMessage);
                    return true;
                }
            }
            brokenRule = null;
            return false;
        }

        private static bool CheckProxyPortDuplicates(ProxyService entity, out IBrokenRule brokenRule)
        {
            // The five listen ports are collected and grouped by value, and a group with two or
            // more members is a clash. For example ListenPort 443 and RestListenPort 443 give one
            // group of two, and the rule quotes "443". Only the first clashing port is reported.
            var ports = new List<int>
                        {
                            entity.Settings.ListenPort,
                            entity.Settings.AuthenticationListenPort,
                            entity.Settings.RestListenPort,
                            entity.Settings.UnencryptedListenPort,
                            entity.Settings.UnencryptedAuthenticationListenPort
                        };
            var portName = ports.GroupBy(x => x)
                                .Where(x => x.Count() > 1)
                                .Select(x => x.Key)
                                .ToList();
            if (portName.Any())
            {
                // The invariant culture keeps the number free of group separators, so 4243 is
                // never shown as "4,243".
                brokenRule = new BrokenRule(entity, new LocalizedResource(() => QRS.repository_core_proxyservice_nonunique_proxyport,
                                                                          portName.First()
                                                                                  .ToString(CultureInfo.InvariantCulture)));
                return true;
            }
            brokenRule = null;
            return false;
        }

        private bool CheckDefaultVirtualProxy(ProxyService entity, out IBrokenRule brokenRule)
        {
            // Zero defaults and two or more defaults give the same rule; an empty list counts as
            // zero.
            if (RetrieveVirtualProxies(entity.Settings.VirtualProxies).Count(vp => vp.DefaultVirtualProxy) != 1)
            {
                brokenRule = new BrokenRule(entity, () => QRS.repository_core_proxyservice_defaultvirtualproxy_missingormany);
                return true;
            }
            brokenRule = null;
            return false;
        }

        private bool CheckDuplicateSetting<T>(ProxyService entity,
                                              Func<VirtualProxyConfig, T> propertySelector,
                                              Expression<Func<string>> brokenRuleMessage,
                                              out IBrokenRule brokenRule)
        {
            // The selected values of all virtual proxies are grouped, and the first value that
            // occurs two or more times is reported together with the name of the service's server
            // node configuration.
            var duplicateProperties = RetrieveVirtualProxies(entity.Settings.VirtualProxies).Select(propertySelector)
                                                                                             .GroupBy(x => x)
                                                                                             .Where(x => x.Count() > 1)
                                                                                             .Select(x => x.Key)
                                                                                             .ToList();
            if (duplicateProperties.Any())
            {
                brokenRule = new BrokenRule(entity, new LocalizedResource(brokenRuleMessage,
                                                                          entity.ServerNodeConfiguration.Name,
                                                                          duplicateProperties.First()));
                return true;
            }
            brokenRule = null;
            return false;
        }

        private bool CheckVirtualProxySamlSigningAlgorithm(ProxyService entity, out IBrokenRule brokenRule)
        {
            var virtualProxyConfigs = RetrieveVirtualProxies(entity.Settings.VirtualProxies);
            // Select(x => x) leaves the list unchanged. The rule is raised once even when several
            // virtual proxies use a non-default algorithm, and never when the service has a
            // thumbprint.
            if (virtualProxyConfigs.Select(x => x)
                                   .Where(x => x.SamlAttributeSigningAlgorithm != SamlAttributeSigningAlgorithmEnum.Default &&
                                               // SamlAttributeSigningAlgorithm is defined in at least one VirtualProxyConfig entity.
                                               string.IsNullOrEmpty(entity.Settings.SslBrowserCertificateThumbprint))
                                   // But no SslBrowserCertificateThumbprint is defined in the ProxyService entity.
                                   .Any())
            {
                brokenRule = new BrokenRule(entity, () => QRS.repository_core_validation_saml_sha256_no_ssl_thumbprint_link_proxy);
                return true;
            }

            brokenRule = null;
            return false;
        }

        private IEnumerable<VirtualProxyConfig> RetrieveVirtualProxies(IEnumerable<VirtualProxyConfig> virtualProxies)
        {
            // An instance whose runtime type lives in the System.Data.Entity.DynamicProxies
            // namespace is an Entity Framework proxy and is kept as is; any other instance is
            // replaced by the stored VirtualProxyConfig with the same ID. ToList runs these
            // lookups once per call, but each virtual-proxy check calls this method again.
            var virtualProxyList = virtualProxies
                .Select(vp => new
                              {
                                  vp,
                                  vpType = vp.GetType()
                              })
                .Select(a => a.vpType.Namespace != null && a.vpType.Namespace.Equals("System.Data.Entity.DynamicProxies")
                                 ? a.vp
                                 : _repositoryFactory.GetModelRepository<VirtualProxyConfig>().Get(a.vp.ID, false))
                .ToList();

            return virtualProxyList;
        }

        #endregion
    }
}
