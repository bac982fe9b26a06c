/*
 * Rejects a CloudStreamSyncStatus whose cloud credentials or stream reference is missing, has an
 * empty ID, or points to an ID the matching repository does not hold. For each reference the empty
 * check and the existence check exclude each other, so there is at most one broken rule per
 * reference and at most two in all. The operation argument is not read, so every persistence
 * operation gets the same checks.
 */
using System;
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class CloudStreamSyncStatusValidator : PersistenceValidator<CloudStreamSyncStatus>
    {
        private readonly IModelRepository<CloudCredentials> _repositoryCloudCredentials;
        private readonly IModelRepository<Stream> _repositoryStream;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(CloudStreamSyncStatus entity, ValidatorPersistenceOperation operation)
        {
            // Because this is an iterator, nothing runs, including the repository lookups, until
            // the caller enumerates the result.
            if ((null == entity.CloudCredentials) || (entity.CloudCredentials.ID == Guid.Empty))
                yield return new BrokenRule(entity, () => entity.CloudCredentials, String.Format(QRS.repository_core_validation_templates_validator_invalid_value, "cloudCredentials"));

            // Only reached with a non-empty ID, so ExistsByID is never asked about Guid.Empty; the
            // message appends the missing ID.
            if ((entity.CloudCredentials != null) && (entity.CloudCredentials.ID != Guid.Empty) && (!_repositoryCloudCredentials.ExistsByID(entity.CloudCredentials.ID)))
                yield return new BrokenRule(entity, () => entity.CloudCredentials, String.Format(QRS.repository_core_validation_templates_validator_invalid_value, "cloudCredentials with NonExisting GuID: " + entity.CloudCredentials.ID));

            if ((null == entity.Stream) || (entity.Stream.ID == Guid.Empty))
                yield return new BrokenRule(entity, () => entity.Stream, String.Format(QRS.repository_core_validation_templates_validator_invalid_value, "stream"));

            if ((entity.Stream != null) && (entity.Stream.ID != Guid.Empty) && (!_repositoryStream.ExistsByID(entity.Stream.ID)))
                yield return new BrokenRule(entity, () => entity.Stream, String.Format(QRS.repository_core_validation_templates_validator_invalid_value, "stream with NonExisting GuID: " + entity.Stream.ID));
        }

        public CloudStreamSyncStatusValidator(IModelRepository<CloudCredentials> repositoryCloudCredentials, IModelRepository<Stream> repositoryStream)
        {
            _repositoryCloudCredentials = repositoryCloudCredentials;
            _repositoryStream = repositoryStream;
        }
    }
}
