/*
 * Validates a WebExtensionType before persistence: Description and Name must both be non-empty,
 * and on Update no other stored type may match its key expression. Rules are yielded lazily in
 * that order.
 */
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class WebExtensionTypeValidator : PersistenceValidator<WebExtensionType>
    {
        private readonly IModelRepository<WebExtensionType> _repositoryWebExtensionType;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(WebExtensionType entity,
            ValidatorPersistenceOperation operation)
        {
            if (string.IsNullOrEmpty(entity.Description))
            {
                yield return new BrokenRule(entity, "Description",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "description"));
            }

            if (string.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "name"));
            }

            // A match with the same ID is this type itself and passes, while any match with a
            // different ID gives one index-violation rule without a property name; Add operations
            // skip the query.
            if (operation == ValidatorPersistenceOperation.Update && _repositoryWebExtensionType
                    .GetAll(entity.GetKeyExpression())
                    .Any(x => x.ID != entity.ID))
            {
                yield return new BrokenRule(entity,
                    () => QRS.repository_core_validation_templates_validator_index_violation);
            }
        }

        /// <summary>
        /// Stores the repository used by the update check, without a null check.
        /// </summary>
        public WebExtensionTypeValidator(IModelRepository<WebExtensionType> repositoryWebExtensionType)
        {
            _repositoryWebExtensionType = repositoryWebExtensionType;
        }
    }
}
