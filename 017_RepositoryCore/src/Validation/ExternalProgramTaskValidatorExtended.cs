/*
 * Runs the base external-program task validation and then requires the entity's task type to be
 * ExternalProgram, so a task of this class cannot be stored under another type. The check applies
 * on every operation, create and update alike.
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
    internal class ExternalProgramTaskValidatorExtended : ExternalProgramTaskValidator
    {
        public ExternalProgramTaskValidatorExtended(
            IEntityValidator<CustomPropertyValue> validatorCustomProperties, 
            ICustomPropertiesValidator customPropertiesValidator, 
            IModelRepository<User> repositoryUser, 
            IModelRepository<ExternalProgramTaskOperational> repositoryExternalProgramTaskOperational)
            : base(validatorCustomProperties, customPropertiesValidator, repositoryUser, repositoryExternalProgramTaskOperational)
        {
        }
        
        /// <summary>
        /// Base rules are re-yielded before the type check, and a null from the base is skipped.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(ExternalProgramTask entity, ValidatorPersistenceOperation operation)
        {
            var brokenRules = base.ValidatePersistence(entity, operation);

         
            if (brokenRules != null)
            {
                foreach (var brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // The message receives the actual task type and the runtime class name as format
            // arguments, so the error names both sides of the mismatch.
            if (entity.TaskType != TaskTypeEnum.ExternalProgram)
            {
                yield return new BrokenRule(entity, new LocalizedResource(
                    () => QRS.repository_core_validation_taskvalidatorextended_incorrect_tasktype_error,
                    entity.TaskType, entity.GetType().Name));
            }

        }
    }
}
