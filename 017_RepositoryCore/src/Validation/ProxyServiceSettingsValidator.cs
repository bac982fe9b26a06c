/*
 * Validates ProxyServiceSettings before persistence. It range-checks the port numbers, keep-alive
 * timeout, header limits and performance logging interval, caps the length of the thumbprint and
 * page template strings, and requires a log verbosity object. Each failed bound yields its own
 * BrokenRule, named by the property, from a lazy iterator, so a caller can gather every problem in
 * one pass. After the local checks, rules from the injected log-verbosity validator for the nested
 * object are appended.
 */
using Repository.Domain.Model;
using Repository.Domain.Validation;
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Localization;
using Garvovex.Sense.Common;

namespace Repository.Core.Validation
{
    internal class ProxyServiceSettingsValidator : PersistenceValidator<ProxyServiceSettings>
    {
        /// <summary>
        /// Validator for the nested log verbosity object. It is supplied through the constructor
        /// and used only when LogVerbosity is set.
        /// </summary>
        private readonly IEntityValidator<ProxyServiceSettingsLogVerbosity> _validatorLogVerbosity;

        /// <summary>
        /// The checks run in a fixed order, ports first and nested verbosity last. Each check is a
        /// separate if, so one entity can yield many rules at once.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(ProxyServiceSettings entity, ValidatorPersistenceOperation operation)
        {
            // Each port must lie in 1 to 65535 inclusive, the valid range for a network port
            // number. A value of 0 or 70000 yields one rule for this property.
            if (entity.ListenPort < 1)
                yield return new BrokenRule(entity, "ListenPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "listenPort"));

            if (entity.ListenPort > 65535)
                yield return new BrokenRule(entity, "ListenPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "listenPort"));

            // The unencrypted port and both authentication ports use the same 1 to 65535 bounds.
            // Nothing here requires the ports to differ from one another.
            if (entity.UnencryptedListenPort < 1)
                yield return new BrokenRule(entity, "UnencryptedListenPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "unencryptedListenPort"));

            if (entity.UnencryptedListenPort > 65535)
                yield return new BrokenRule(entity, "UnencryptedListenPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "unencryptedListenPort"));

            if (entity.AuthenticationListenPort < 1)
                yield return new BrokenRule(entity, "AuthenticationListenPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "authenticationListenPort"));

            if (entity.AuthenticationListenPort > 65535)
                yield return new BrokenRule(entity, "AuthenticationListenPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "authenticationListenPort"));

            if (entity.UnencryptedAuthenticationListenPort < 1)
                yield return new BrokenRule(entity, "UnencryptedAuthenticationListenPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "unencryptedAuthenticationListenPort"));

            if (entity.UnencryptedAuthenticationListenPort > 65535)
                yield return new BrokenRule(entity, "UnencryptedAuthenticationListenPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "unencryptedAuthenticationListenPort"));

            // A null or empty thumbprint passes, and only a set value longer than 256 characters
            // is rejected, so this setting is optional.
            if (!string.IsNullOrEmpty(entity.SslBrowserCertificateThumbprint) && entity.SslBrowserCertificateThumbprint.Length > 256)
                yield return new BrokenRule(entity, "SslBrowserCertificateThumbprint", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sslBrowserCertificateThumbprint"));

            // The keep-alive timeout is accepted from 1 to 300 seconds inclusive.
            if (entity.KeepAliveTimeoutSeconds < 1)
                yield return new BrokenRule(entity, "KeepAliveTimeoutSeconds", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "keepAliveTimeoutSeconds"));

            if (entity.KeepAliveTimeoutSeconds > 300)
                yield return new BrokenRule(entity, "KeepAliveTimeoutSeconds", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "keepAliveTimeoutSeconds"));

            // The header size must be 512 to 131072 bytes, that is 0.5 KiB to 128 KiB. A value of
            // 256 fails only this lower-bound check.
            if (entity.MaxHeaderSizeBytes < 512)
                yield return new BrokenRule(entity, "MaxHeaderSizeBytes", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxHeaderSizeBytes"));

            if (entity.MaxHeaderSizeBytes > 131072)
                yield return new BrokenRule(entity, "MaxHeaderSizeBytes", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxHeaderSizeBytes"));

            // The header line count must be 20 to 1000 inclusive.
            if (entity.MaxHeaderLines < 20)
                yield return new BrokenRule(entity, "MaxHeaderLines", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxHeaderLines"));

            if (entity.MaxHeaderLines > 1000)
                yield return new BrokenRule(entity, "MaxHeaderLines", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxHeaderLines"));

            // The interval is accepted from 1 to 71582 inclusive. A zero or negative value fails
            // this lower bound.
            if (entity.PerformanceLoggingInterval < 1)
                yield return new BrokenRule(entity, "PerformanceLoggingInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "performanceLoggingInterval"));

            if (entity.PerformanceLoggingInterval > 71582)
                yield return new BrokenRule(entity, "PerformanceLoggingInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "performanceLoggingInterval"));

            // The REST port is checked against the same port bounds as the listener ports above.
            if (entity.RestListenPort < 1)
                yield return new BrokenRule(entity, "RestListenPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "restListenPort"));

            if (entity.RestListenPort > 65535)
                yield return new BrokenRule(entity, "RestListenPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "restListenPort"));

            // The three page templates share one rule: null or empty text is allowed, and set text
            // may hold at most 500000 characters. A template of 500001 characters yields one rule.
            if (!string.IsNullOrEmpty(entity.FormAuthenticationPageTemplate) && entity.FormAuthenticationPageTemplate.Length > 500000)
                yield return new BrokenRule(entity, "FormAuthenticationPageTemplate", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "formAuthenticationPageTemplate"));

            if (!string.IsNullOrEmpty(entity.LoggedOutPageTemplate) && entity.LoggedOutPageTemplate.Length > 500000)
                yield return new BrokenRule(entity, "LoggedOutPageTemplate", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "loggedOutPageTemplate"));

            if (!string.IsNullOrEmpty(entity.ErrorPageTemplate) && entity.ErrorPageTemplate.Length > 500000)
                yield return new BrokenRule(entity, "ErrorPageTemplate", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "errorPageTemplate"));

            // A null LogVerbosity is reported here and skipped below, so the nested validator
            // never receives null.
            if (entity.LogVerbosity == null)
                yield return new BrokenRule(entity, "LogVerbosity", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "logVerbosity"));

            if (entity.LogVerbosity != null)
            {
                IEnumerable<IBrokenRule> validationErrors;
                // The nested validator gets the same operation and returns its rules through an
                // out parameter. Those rules are passed on one by one after all local rules.
                _validatorLogVerbosity.ValidatePersistence(entity.LogVerbosity, operation, out validationErrors);
                foreach (var validationError in validationErrors)
                {
                    yield return validationError;
                }
            }
        }

        public ProxyServiceSettingsValidator(IEntityValidator<ProxyServiceSettingsLogVerbosity> validatorLogVerbosity)
        {
            _validatorLogVerbosity = validatorLogVerbosity;
        }
    }
}
