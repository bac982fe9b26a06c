using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    /// <summary>
    /// Class AppContentQuotaValidator
    /// </summary>
    internal class AppContentQuotaValidator : PersistenceValidator<AppContentQuota>
    {
        /// <summary>
        /// Checks each custom property value on its own.
        /// </summary>
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        /// <summary>
        /// Checks constraints across all custom properties of the quota.
        /// </summary>
        private readonly ICustomPropertiesValidator _customPropertiesValidator;

        #region PersistenceValidator<AppContentQuota> Members

        /// <summary>
        /// Validates the persistence.
        /// </summary>
        /// <param name="entity">The entity to validate.</param>
        /// <param name="operation">The type of persistence operation.</param>
        /// <returns>An enumeration of validation rules.</returns>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(AppContentQuota entity,
                                                                        ValidatorPersistenceOperation operation)
        {
            // validate custom properties
            foreach (CustomPropertyValue customProperty in entity.CustomProperties)
            {
                // Rules from each custom property value come first, then the checks across all
                // custom properties; a quota has no other rules here.
                IEnumerable<IBrokenRule> customPropertyRules;
                _validatorCustomProperties.ValidatePersistence(customProperty, operation, out customPropertyRules);

                foreach (IBrokenRule rule in customPropertyRules)
                {
                    yield return rule;
                }
            }

            // validate custom properties constraints
            foreach (IBrokenRule rule in _customPropertiesValidator.ValidateCustomProperties(entity))
            {
                yield return rule;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AppContentQuotaValidator"/> class.
        /// </summary>
        /// <param name="validatorCustomProperties">The validator for customer properties.</param>
        /// <param name="customPropertiesValidator">The custom properies validator.</param>
        public AppContentQuotaValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties,
                                        ICustomPropertiesValidator customPropertiesValidator)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _customPropertiesValidator = customPropertiesValidator;
        }

        #endregion
    }
}
