/*
 * Extends the base selection item validation: the base rules are yielded first, then one more rule
 * if the item's Type does not name a model interface of kind ISchemaPath in ModelRegistry.
 */
using System;
using System.Collections.Generic;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    /// <summary>
    /// Class SelectionItemValidatorExtended.
    /// </summary>
    internal class SelectionItemValidatorExtended : SelectionItemValidator
    {
        #region PersistenceValidator<SelectionItem> Members

        /// <summary>
        /// Validates the persistence.
        /// </summary>
        /// <param name="entity">The entity to validate.</param>
        /// <param name="operation">The type of persistence operation.</param>
        /// <returns>An enumeration of validation rules.</returns>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(SelectionItem entity,
                                                                        ValidatorPersistenceOperation operation)
        {
            IEnumerable<IBrokenRule> rules = base.ValidatePersistence(entity, operation);

            // A null result from the base is treated as no rules.
            if (rules != null)
            {
                foreach (IBrokenRule rule in rules)
                {
                    yield return rule;
                }
            }

            Type type;
            // Only whether the lookup succeeds matters; the resolved type is discarded.
            if (!ModelRegistry.TryGetModelInterfaceType(entity.Type, ModelKind.ISchemaPath, out type))
            {
                yield return new BrokenRule(entity, "Type", () => QRS.repository_core_validation_selectionitemvalidator_invalid_type);
            }
        }

        #endregion
    }
}
