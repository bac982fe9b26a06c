/*
 * Checks one entity for a persistence operation, returning success and handing back the broken
 * rules.
 */
using System.Collections.Generic;

namespace Repository.Domain.Validation
{
    public interface IValidator<in T>
    {
        bool IsValid( T entity, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules );
    }
}
