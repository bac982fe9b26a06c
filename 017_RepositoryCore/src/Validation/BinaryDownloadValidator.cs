/*
 * Validates a BinaryDownload in two stages. First, its own ChunkAvailability, ProgressPercent and
 * Hash must be non-empty strings. Then each entry in Properties is handed to the injected property
 * validator. The method is an iterator, so the nested checks run only as the caller enumerates the
 * result.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class BinaryDownloadValidator : PersistenceValidator<BinaryDownload>
    {
        private readonly IEntityValidator<BinaryDownloadProperty> _validatorProperties;

        public BinaryDownloadValidator(IEntityValidator<BinaryDownloadProperty> validatorProperties)
        {
            _validatorProperties = validatorProperties;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(BinaryDownload entity,
            ValidatorPersistenceOperation operation)
        {
            if (string.IsNullOrEmpty(entity.ChunkAvailability))
                yield return new BrokenRule(entity, "ChunkAvailability",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "chunkAvailability"));
            // ProgressPercent is only checked for presence and is not parsed, so any non-empty
            // text passes.
            if (string.IsNullOrEmpty(entity.ProgressPercent))
                yield return new BrokenRule(entity, "ProgressPercent",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "progressPercent"));
            if (string.IsNullOrEmpty(entity.Hash))
                yield return new BrokenRule(entity, "Hash",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "hash"));
            // Property rules follow the download's own rules. An empty Properties list adds none,
            // but the list must not be null because it is enumerated directly.
            foreach (var item in entity.Properties)
            {
                IEnumerable<IBrokenRule> brokenRules;
                // Each property's rules come back through the out parameter and are re-yielded in
                // property order.
                _validatorProperties.ValidatePersistence(item, operation, out brokenRules);
                foreach (var brokenRule in brokenRules) yield return brokenRule;
            }
        }
    }
}
