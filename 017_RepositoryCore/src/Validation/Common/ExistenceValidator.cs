/*
 * Validates that an entity already exists in its repository, yielding one broken rule when no
 * stored object has its ID.
 */
using System.Collections.Generic;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation.Common
{
    public class ExistenceValidator<T> : AbstractValidator<T>, IExistenceValidator<T>
        where T : class, IValidatable<T>, IRepositoryObject
    {
        private readonly IModelRepository<T> _repository;

        public ExistenceValidator(IModelRepository<T> repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Sealed, so subclasses extend through ValidateExistence instead; that is the only check
        /// this validator runs.
        /// </summary>
        protected sealed override IEnumerable<IBrokenRule> BrokenRules(T entity, ValidatorPersistenceOperation operation)
        {
            return ValidateExistence(entity, operation);
        }

        /// <summary>
        /// The default ignores operation; overrides can use it to vary the check.
        /// </summary>
        protected virtual IEnumerable<IBrokenRule> ValidateExistence(T entity, ValidatorPersistenceOperation operation)
        {
            if (!_repository.ExistsByID(entity.ID))
            {
                yield return new BrokenRule((ISchemaPathObject)entity, () => QRS.repository_core_validation_common_existencevalidator_not_found);
            }
        }
    }
}
