/*
 * Checks an AppAvailability before it is persisted and yields a BrokenRule for each problem it
 * finds. The hash must be non-empty. Each of the three references (server node configuration, app
 * and data segment) must be set and carry a non-empty Guid, and must then exist in its own
 * repository. The checks are independent and sit in an iterator, so repository lookups run only as
 * the caller enumerates the result, and the caller sees every failure rather than just the first.
 */
#region

using System.Collections.Generic;

using System.Linq.Expressions;


using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

#endregion

namespace Repository.Core.Validation
{
    internal class AppAvailabilityValidator : PersistenceValidator<AppAvailability>
    {

/// <summary>
/// Repositories supplied by the constructor and used only for ExistsByID lookups on the referenced
/// IDs.
/// </summary>
private readonly IModelRepository<ServerNodeConfiguration> _repositoryServerNodeConfiguration;

        private readonly IModelRepository<App> _repositoryApp;

        private readonly IModelRepository<AppDataSegment> _repositoryAppDataSegment;

        /// <summary>
        /// Returns a lazy sequence, so nothing here runs, repositories included, until the result
        /// is enumerated.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(AppAvailability entity, ValidatorPersistenceOperation operation)
        {
            if (string.IsNullOrEmpty(entity.Hash))
            {
                // The lambda is an expression tree that is built, not run, so the null cast does
                // not throw here; BrokenRule hands it to GetSchemaPath to name the Hash property.
                yield return new BrokenRule(entity, () => (null as AppAvailability).Hash, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "hash"));
            }
if (entity.ServerNodeConfiguration == null || entity.ServerNodeConfiguration.ID == default(global::System.Guid))
            {
                yield return new BrokenRule(entity, () => (null as AppAvailability).ServerNodeConfiguration, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration"));
            }
            // This guard is the exact negation of the previous one, so a missing reference yields
            // one rule, not two, and ExistsByID is never called with a null reference or
            // Guid.Empty; for example an ID of Guid.Empty yields only the
            // "serverNodeConfiguration" rule.
            if (entity.ServerNodeConfiguration != null && entity.ServerNodeConfiguration.ID != default(global::System.Guid) && !_repositoryServerNodeConfiguration.ExistsByID(entity.ServerNodeConfiguration.ID))
            {
                // The message appends the missing Guid to the field name so the failing reference
                // can be identified.
                yield return new BrokenRule(entity, () => (null as AppAvailability).ServerNodeConfiguration, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration with NonExisting GuID: " + entity.ServerNodeConfiguration.ID));
            }
if (entity.App == null || entity.App.ID == default(global::System.Guid))
            {
                yield return new BrokenRule(entity, () => (null as AppAvailability).App, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "app"));
            }
            if (entity.App != null && entity.App.ID != default(global::System.Guid) && !_repositoryApp.ExistsByID(entity.App.ID))
            {
                yield return new BrokenRule(entity, () => (null as AppAvailability).App, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "app with NonExisting GuID: " + entity.App.ID));
            }
if (entity.AppDataSegment == null || entity.AppDataSegment.ID == default(global::System.Guid))
            {
                yield return new BrokenRule(entity, () => (null as AppAvailability).AppDataSegment, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "appDataSegment"));
            }
            // The same pairing as above: the existence lookup runs only when the reference and its
            // ID are both set.
            if (entity.AppDataSegment != null && entity.AppDataSegment.ID != default(global::System.Guid) && !_repositoryAppDataSegment.ExistsByID(entity.AppDataSegment.ID))
            {
                yield return new BrokenRule(entity, () => (null as AppAvailability).AppDataSegment, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "appDataSegment with NonExisting GuID: " + entity.AppDataSegment.ID));
            }

        }

        public AppAvailabilityValidator(IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration, IModelRepository<App> repositoryApp, IModelRepository<AppDataSegment> repositoryAppDataSegment)
        {
            _repositoryServerNodeConfiguration = repositoryServerNodeConfiguration;
            _repositoryApp = repositoryApp;
            _repositoryAppDataSegment = repositoryAppDataSegment;
        }
    }
}
