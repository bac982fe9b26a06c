/*
 * Extends the user sync task validator, passing every dependency straight to the base constructor,
 * and adds a check that the task type is UserSync. The base class's rules are yielded first, and
 * this class adds at most one rule.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class UserSyncTaskValidatorExtended : UserSyncTaskValidator
    {
        public UserSyncTaskValidatorExtended(
            IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<UserDirectory> repositoryUserDirectory,
            IModelRepository<UserSyncTaskOperational> repositoryUserSyncTaskOperational)
            : base(validatorCustomProperties, customPropertiesValidator, repositoryUserDirectory, repositoryUserSyncTaskOperational)
        { }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(UserSyncTask entity, ValidatorPersistenceOperation operation)
        {
            // A null base result is tolerated and adds no rules.
            var base_brokenRules = base.ValidatePersistence(entity, operation);
            if (base_brokenRules != null)
            {
                foreach (var brokenRule in base_brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // Task type for UserSync is readonly
            if (entity.TaskType != TaskTypeEnum.UserSync)
            {
                // The message receives the task type actually found and the entity's runtime type
                // name, so an instance of a subclass reports the subclass's name.
                yield return new BrokenRule
                (
                    entity,
                    new LocalizedResource(
                        () => QRS.repository_core_validation_taskvalidatorextended_incorrect_tasktype_error,
                        entity.TaskType,
                        entity.GetType().Name)
                );
            }
        }
    }
}
