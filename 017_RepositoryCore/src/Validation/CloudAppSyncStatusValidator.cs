/*
 * Checks a CloudAppSyncStatus before it is persisted and yields a BrokenRule for each failure. Its
 * cloud credentials reference and its app reference must each be set with a non-empty Guid, and
 * must then exist in the matching repository. The checks sit in an iterator, so the ExistsByID
 * lookups run only while the caller enumerates, and every failure is reported, not just the first.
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
    internal class CloudAppSyncStatusValidator : PersistenceValidator<CloudAppSyncStatus>
    {

private readonly IModelRepository<CloudCredentials> _repositoryCloudCredentials;

        private readonly IModelRepository<App> _repositoryApp;

        /// <summary>
        /// Each reference is checked in two steps whose conditions exclude each other, so a
        /// reference yields at most one rule.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(CloudAppSyncStatus entity, ValidatorPersistenceOperation operation)
        {
            if (entity.CloudCredentials == null || entity.CloudCredentials.ID == default(global::System.Guid))
            {
                // The lambda is only an expression tree naming the CloudCredentials property for
                // the schema path; it is not executed, so the null cast does not throw.
                yield return new BrokenRule(entity, () => (null as CloudAppSyncStatus).CloudCredentials, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "cloudCredentials"));
            }
            // Reached with a usable ID only, so ExistsByID never sees null or Guid.Empty; the
            // failing Guid is appended to the message.
            if (entity.CloudCredentials != null && entity.CloudCredentials.ID != default(global::System.Guid) && !_repositoryCloudCredentials.ExistsByID(entity.CloudCredentials.ID))
            {
                yield return new BrokenRule(entity, () => (null as CloudAppSyncStatus).CloudCredentials, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "cloudCredentials with NonExisting GuID: " + entity.CloudCredentials.ID));
            }
if (entity.App == null || entity.App.ID == default(global::System.Guid))
            {
                yield return new BrokenRule(entity, () => (null as CloudAppSyncStatus).App, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "app"));
            }
            if (entity.App != null && entity.App.ID != default(global::System.Guid) && !_repositoryApp.ExistsByID(entity.App.ID))
            {
                yield return new BrokenRule(entity, () => (null as CloudAppSyncStatus).App, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "app with NonExisting GuID: " + entity.App.ID));
            }

        }

        /// <summary>
        /// Both repositories are needed for the existence checks performed during enumeration.
        /// </summary>
        public CloudAppSyncStatusValidator(IModelRepository<CloudCredentials> repositoryCloudCredentials, IModelRepository<App> repositoryApp)
        {
            _repositoryCloudCredentials = repositoryCloudCredentials;
            _repositoryApp = repositoryApp;
        }
    }
}
