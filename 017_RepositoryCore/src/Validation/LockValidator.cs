/*
 * Checks a Lock before persistence. Hostname is required and limited to 255 characters, and
 * Duration may not be negative. On update only, it queries the Lock repository injected through
 * the constructor to reject a lock whose key matches a different stored lock.
 */
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

#pragma warning disable 1591

namespace Repository.Core.Validation
{
    internal class LockValidator : PersistenceValidator<Lock>
    {
        private readonly IModelRepository<Lock> _repositoryLock;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(Lock entity, ValidatorPersistenceOperation operation)
        {
            // A Hostname over 255 characters yields a rule here. A null or empty one yields its
            // rule in the next block instead, so each bad Hostname produces exactly one rule.
            if (!string.IsNullOrEmpty(entity.Hostname))
            {
                if (entity.Hostname.Length > 255)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.Hostname),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "hostname" }));
                }
            }

            if (string.IsNullOrEmpty(entity.Hostname))
            {
                yield return new BrokenRule(entity,
                    nameof(entity.Hostname),
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        new object[] { "hostname" }));
            }

            // Zero is accepted; only values below zero are rejected.
            if (entity.Duration < 0)
            {
                yield return new BrokenRule(entity,
                    nameof(entity.Duration),
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        new object[] { "duration" }));
            }

            // Other operations skip this query. On update, every stored lock that matches the
            // entity's key expression is loaded. Any match with a different ID is an index
            // violation; a match on the lock's own ID is ignored.
            if (operation == ValidatorPersistenceOperation.Update)
            {
                if (_repositoryLock.GetAll(entity.GetKeyExpression())
                    .Any(x => x.ID != entity.ID))
                {
                    yield return new BrokenRule(entity,
                        () => QRS.repository_core_validation_templates_validator_index_violation);
                }
            }
        }

        public LockValidator(
            IModelRepository<Lock> repositoryLock)
        {
            _repositoryLock = repositoryLock;
        }
    }
}
