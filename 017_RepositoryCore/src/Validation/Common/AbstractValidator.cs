/*
 * Base for validators that report failures as broken rules. Subclasses supply BrokenRules, and
 * IsValid turns them into a pass or fail answer.
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Validation.Common
{
    public abstract class AbstractValidator<T> : IValidator<T> where T : class, IValidatable<T>, Domain.Model.Interfaces.ISchemaPathObject
    {
        public bool IsValid(T entity, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // ToList runs the rule sequence once, so the out value can be enumerated again without
            // repeating the checks; an empty list means valid.
            brokenRules = BrokenRules(entity, operation).ToList();
            return !brokenRules.Any();
        }

        protected abstract IEnumerable<IBrokenRule> BrokenRules(T entity, ValidatorPersistenceOperation operation);
    }
}
