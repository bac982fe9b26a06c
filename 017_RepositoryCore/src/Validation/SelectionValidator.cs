/*
 * Checks a Selection by passing each of its items to the item validator and joining their rules in
 * item order. The selection adds no rules of its own.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class SelectionValidator : PersistenceValidator<Selection>
    {
        private readonly IEntityValidator<SelectionItem> _validatorItems;
        protected override IEnumerable<IBrokenRule> ValidatePersistence(Selection entity, ValidatorPersistenceOperation operation)
        {
            // Items is enumerated without a null test, so it must be non-null. An empty list
            // yields no rules.
            foreach (var item in entity.Items)
            {
                IEnumerable<IBrokenRule> itemRules;
                _validatorItems.ValidatePersistence(item, operation, out itemRules);
                foreach (var rule in itemRules) 
                    yield return rule;
            }
        }

        public SelectionValidator(IEntityValidator<SelectionItem> validatorItems)
        {
            _validatorItems = validatorItems;
        }
    }
}
