/*
 * Lets validation of an entity of type T be requested in two kinds, persistence and existence,
 * each backed by its own validator. Both validators arrive wrapped in Lazy, so neither is built
 * until the matching method first asks for it. Each method hands its validator to the entity's own
 * Validate, which returns the pass or fail result and the broken rules.
 */
using System;
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    /// <summary>
    /// Enables validation methods to be performed on entities of type T
    /// </summary>
    /// <typeparam name="T">The entity type</typeparam>
    internal class EntityValidator<T> : IEntityValidator<T>
        where T : class, IValidatable<T>, IRepositoryObject
    {
        private readonly Lazy<IPersistenceValidator<T>> _persistanceValidator;
        private readonly Lazy<IExistenceValidator<T>> _existenceValidator;

        /// <summary>
        /// Only the Lazy wrappers are stored here; the validators themselves are resolved on first
        /// use.
        /// </summary>
        public EntityValidator(Lazy<IPersistenceValidator<T>> persistanceValidator, Lazy<IExistenceValidator<T>> existenceValidator)
        {
            _persistanceValidator = persistanceValidator;
            _existenceValidator = existenceValidator;
        }

        public bool ValidatePersistence(T entity, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            return entity.Validate(_persistanceValidator.Value, operation, out brokenRules);
        }

        public bool ValidateExistence(T entity, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            return entity.Validate(_existenceValidator.Value, operation, out brokenRules);
        }
    }
}
