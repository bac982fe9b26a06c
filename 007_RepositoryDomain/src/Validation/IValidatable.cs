/*
 * Lets an entity validate itself with a supplied validator for a given persistence operation and
 * report any broken rules.
 */
using System.Collections.Generic;

namespace Repository.Domain.Validation
{
    public interface IValidatable<out T>
    {
        bool Validate( IValidator<T> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules );
    }
}
