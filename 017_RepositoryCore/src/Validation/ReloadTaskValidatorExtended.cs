/*
 * Runs the base reload-task validation and then insists that the task's type is Reload, so the
 * same entity class cannot be saved as another kind of task. The type check runs for every
 * operation, after the base rules.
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
    internal class ReloadTaskValidatorExtended : ReloadTaskValidator
    {
        public ReloadTaskValidatorExtended(
            IEntityValidator<CustomPropertyValue> validatorCustomProperties, 
            ICustomPropertiesValidator customPropertiesValidator, 
            IModelRepository<App> repositoryApp,
            IModelRepository<ReloadTaskOperational> repositoryReloadTaskOperational)
            : base(validatorCustomProperties, customPropertiesValidator, repositoryApp, repositoryReloadTaskOperational)
        {
        }
        
        protected override IEnumerable<IBrokenRule> ValidatePersistence(ReloadTask entity, ValidatorPersistenceOperation operation)
        {
            // A null from the base is tolerated by the guard below.
            var brokenRules = base.ValidatePersistence(entity, operation);

         
            if (brokenRules != null)
            {
                foreach (var brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // Example: a ReloadTask whose TaskType is ExternalProgram yields one rule, and its
            // message is given that type and the runtime class name, such as ReloadTask.
            if (entity.TaskType != TaskTypeEnum.Reload)
            {
                yield return new BrokenRule(entity, new LocalizedResource(
                        () => QRS.repository_core_validation_taskvalidatorextended_incorrect_tasktype_error,
                        entity.TaskType, entity.GetType().Name));
            }
        }
    }
}
