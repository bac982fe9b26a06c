/*
 * Persistence validation for SchemaEventOperational that yields no broken rules for any operation,
 * so every entity of this type passes this validator.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class SchemaEventOperationalValidator : PersistenceValidator<SchemaEventOperational>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(SchemaEventOperational entity, ValidatorPersistenceOperation operation)
        {
            yield break;
        }
    }
}
