/*
 * Validates a BinaryDelete by running the injected property validator over each of its properties
 * and passing every broken rule through. The delete has no field checks of its own.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class BinaryDeleteValidator : PersistenceValidator<BinaryDelete>
    {
        private readonly IEntityValidator<BinaryDeleteProperty> _validatorProperties;

        public BinaryDeleteValidator(IEntityValidator<BinaryDeleteProperty> validatorProperties)
        {
            _validatorProperties = validatorProperties;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(BinaryDelete entity,
            ValidatorPersistenceOperation operation)
        {
            // Properties must not be null because it is enumerated directly. An empty list yields
            // no rules.
            foreach (var item in entity.Properties)
            {
                IEnumerable<IBrokenRule> brokenRules;
                // Each item's rules come back through the out parameter and are re-yielded in item
                // order.
                _validatorProperties.ValidatePersistence(item, operation, out brokenRules);
                foreach (var brokenRule in brokenRules) yield return brokenRule;
            }
        }
    }
}
