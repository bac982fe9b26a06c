using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Repository.Domain.Model.Comparers;
using Repository.Domain.Validation;
using Repository.Localization;
using System.Linq;

namespace Repository.Core.Validation
{
    /// <summary>
    /// Class SelectionValidatorExtended.
    /// </summary>
    internal class SelectionValidatorExtended : SelectionValidator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionValidatorExtended" /> class.
        /// </summary>
        /// <param name="validatorItems">The validator of the selection items.</param>
        public SelectionValidatorExtended(IEntityValidator<SelectionItem> validatorItems) : base(validatorItems)
        {
        }

        #region PersistenceValidator<Selection> Members

        /// <summary>
        /// Validates the persistence.
        /// </summary>
        /// <param name="entity">The entity to validate.</param>
        /// <param name="operation">The type of persistence operation.</param>
        /// <returns>An enumeration of validation rules.</returns>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(Selection entity,
                                                                        ValidatorPersistenceOperation operation)
        {
            // Validate unique constraints.

            IEnumerable<IBrokenRule> rules = base.ValidatePersistence(entity, operation);

            if (rules != null)
            {
                foreach (IBrokenRule rule in rules)
                {
                    yield return rule;
                }
            }

            // The item comparer decides what counts as the same item; any count drop after
            // Distinct means at least one duplicate, which is reported once.
            if (entity.Items.Distinct(new SelectionItemEqualityComparer<SelectionItem>()).Count() != entity.Items.Count)
            {
                yield return new BrokenRule(entity, () => QRS.repository_core_validation_selectionvalidatorextended_duplicated_items);
            }
        }

        #endregion
    }
}
