/*
 * Checks a TermsAcceptance before persistence by checking only its User reference, via the user
 * repository injected through the constructor. A null User passes, an empty Guid is rejected, and
 * any other ID must exist in the repository.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

#pragma warning disable 1591

namespace Repository.Core.Validation
{
    internal class TermsAcceptanceValidator : PersistenceValidator<TermsAcceptance>
    {
        private readonly IModelRepository<User> _repositoryUser;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(TermsAcceptance entity, ValidatorPersistenceOperation operation)
        {
            // With User null, neither block yields a rule, so the reference is optional.
            if (entity.User != null)
            {
                if (entity.User.ID == System.Guid.Empty)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.User),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "user with EMPTY GuID" }));
                }
            }

            if (entity.User != null)
            {
                if (entity.User.ID != System.Guid.Empty)
                {
                    // Reached only for a non-empty ID. One repository query per enumeration, and
                    // the ID that was not found goes into the message.
                    if (!_repositoryUser.ExistsByID(entity.User.ID))
                    {
                        yield return new BrokenRule(entity,
                            nameof(entity.User),
                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                new object[] { $@"user with NonExisting GuID: {entity.User.ID.ToString()}" }));
                    }
                }
            }
        }

        /// <summary>
        /// The repository passed here is stored for the existence lookup and used only during
        /// enumeration of the validation result.
        /// </summary>
        public TermsAcceptanceValidator(
            IModelRepository<User> repositoryUser)
        {
            _repositoryUser = repositoryUser;
        }
    }
}
