/*
 * Checks an analytic connection before it is stored and yields one broken rule per failed check,
 * so a single bad field can produce several rules. Field checks on Name, Host, Port, certificate
 * path and the two timeouts come first. For Add and Update only, a repository query then looks for
 * another connection with the same key. Next each custom property value goes through the per-value
 * validator, and last the custom property constraints are checked for the whole entity. The method
 * is an iterator, so nothing runs, the repository query included, until the caller enumerates the
 * result, and stopping early skips the later checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    /// <summary>
    /// Class AnalyticConnectionValidator
    /// </summary>
    internal class AnalyticConnectionValidator : PersistenceValidator<AnalyticConnection>
    {
        /// <summary>
        /// Used on create and update, to look for another stored connection with the same key.
        /// </summary>
        private readonly IModelRepository<AnalyticConnection> _repositoryAnalyticConnection;
        /// <summary>
        /// Checks each custom property value on its own, with the same persistence operation as the
        /// connection.
        /// </summary>
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        /// <summary>
        /// Checks the connection's custom properties as a set, after every single value has been
        /// checked.
        /// </summary>
        private readonly ICustomPropertiesValidator _customPropertiesValidator;

        #region PersistenceValidator<AnalyticConnection> Members

        /// <summary>
        /// Validates the persistence.
        /// </summary>
        /// <param name="entity">The entity to validate.</param>
        /// <param name="operation">The type of persistence operation.</param>
        /// <returns>An enumeration of validation rules.</returns>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(AnalyticConnection entity,
                                                                        ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
            {
                yield return new BrokenRule(entity, "Name",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            // Names of 256 characters or more are rejected; exactly 255 is allowed.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
            {
                yield return new BrokenRule(entity, "Name",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            // An empty or null name gets only this rule, because every other Name check is guarded
            // by a non-empty test.
            if (string.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, "Name",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            // The anchored pattern needs at least one character and forbids backslash, slash,
            // colon, asterisk, question mark, double quote, angle brackets, pipe and control
            // characters below 0x20; for example "Sales/EU" fails on the slash while "Sales EU"
            // passes.
            if (!string.IsNullOrEmpty(entity.Name) && !Regex.IsMatch(
                entity.Name,
                @"^[^\\/:*?""<>|\x00-\x1f]+$",
                RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(entity, "Name",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            // As with Name, a host of exactly 255 characters passes and one of 256 fails.
            if (!string.IsNullOrEmpty(entity.Host) && entity.Host.Length > 255)
            {
                yield return new BrokenRule(entity, "Host",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "host"));
            }

            // Unlike the checks around it, this one has no empty test, so a null or empty Host is
            // judged by HostnameIsValid alone.
            if (!HostnameIsValid(entity.Host, false))
            {
                yield return new BrokenRule(entity, "Host",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "host"));
            }

            // The pattern forbids any colon, so a host written with a port such as "server:4747"
            // fails, and so does any IPv6 address written with colons; the port belongs in Port.
            if (!string.IsNullOrEmpty(entity.Host) && !Regex.IsMatch(
                entity.Host,
                @"^[^:]*$",
                RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(entity, "Host",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "host"));
            }

            // Valid ports are 1 through 65535: 0 gets the rule here and 70000 gets the one below.
            if (entity.Port < 1)
            {
                yield return new BrokenRule(entity, "Port",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "port"));
            }
            if (entity.Port > 65535)
            {
                yield return new BrokenRule(entity, "Port",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "port"));
            }
            // An empty path is not checked. The second alternative is not anchored, so the path
            // passes if any part of it matches an optional drive letter and colon followed by one
            // or more segments made of a slash or backslash and word characters or dots;
            // "C:\certs\server.pem" passes, while "server.pem" with no separator fails.
            if (!string.IsNullOrEmpty(entity.CertificateFilePath) && !Regex.IsMatch(entity.CertificateFilePath,
                                                                                    @"^$|((?:[a-zA-Z]\:){0,1}(?:[\\\/][\w.]+){1,})",
                                                                                    RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(
                    entity, "CertificateFilePath",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                          "certificateFilePath")
                    );
            }

            // Negative timeouts fail; zero passes this check.
            if (entity.ReconnectTimeout < 0)
            {
                yield return new BrokenRule(entity, "ReconnectTimeout",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                                                  "reconnectTimeout"));
            }
            if (entity.ReconnectTimeout > Int32.MaxValue)
            {
                yield return new BrokenRule(entity, "ReconnectTimeout",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                                                  "reconnectTimeout"));
            }
            if (entity.RequestTimeout < 0)
            {
                yield return new BrokenRule(entity, "RequestTimeout",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                                                  "requestTimeout"));
            }
            if (entity.RequestTimeout > Int32.MaxValue)
            {
                yield return new BrokenRule(entity, "RequestTimeout",
                                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                                                  "requestTimeout"));
            }

            // The duplicate key check runs on create and on update; the connection's own stored
            // row is excluded by ID.
            if ((operation == ValidatorPersistenceOperation.Add || operation == ValidatorPersistenceOperation.Update) &&
                _repositoryAnalyticConnection.GetAll(entity.GetKeyExpression())
                                    .Any(x => x.ID != entity.ID))
            {
                // This rule names no property, so it applies to the connection as a whole rather
                // than to one field.
                yield return new BrokenRule(entity, () => QRS.repository_core_validation_templates_validator_index_violation);
            }

            // validate custom properties
            foreach (CustomPropertyValue customProperty in entity.CustomProperties)
            {
                IEnumerable<IBrokenRule> customPropertyRules;
                // The per-value validator hands its rules back through the out parameter; they are
                // passed on in the order the values appear in CustomProperties.
                _validatorCustomProperties.ValidatePersistence(customProperty, operation, out customPropertyRules);

                foreach (IBrokenRule rule in customPropertyRules)
                {
                    yield return rule;
                }
            }

            // validate custom properties constraints
            foreach (IBrokenRule rule in _customPropertiesValidator.ValidateCustomProperties(entity))
            {
                yield return rule;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyticConnectionValidator"/> class.
        /// </summary>
        /// <param name="repositoryAnalyticConnection">The Analytic connection repository.</param>
        /// <param name="validatorCustomProperties">The validator for customer properties.</param>
        /// <param name="customPropertiesValidator">The custom properies validator.</param>
        public AnalyticConnectionValidator(IModelRepository<AnalyticConnection> repositoryAnalyticConnection,
                                           IEntityValidator<CustomPropertyValue> validatorCustomProperties,
                                           ICustomPropertiesValidator customPropertiesValidator)
        {
            // Dependencies are kept as given; each is first used only when the result is
            // enumerated.
            _repositoryAnalyticConnection = repositoryAnalyticConnection;
            _validatorCustomProperties = validatorCustomProperties;
            _customPropertiesValidator = customPropertiesValidator;
        }

        #endregion
    }
}
