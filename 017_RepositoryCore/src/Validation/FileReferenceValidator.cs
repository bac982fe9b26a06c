/*
 * Requires a file reference to carry a non-empty location and a non-empty hash, and yields a
 * separate broken rule for each missing one. No length limits, format rules or repository lookups
 * apply.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class FileReferenceValidator 
        : PersistenceValidator<FileReference>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(FileReference entity, ValidatorPersistenceOperation operation)
        {
            // The two checks run independently, so a reference with neither field set yields two
            // rules, Location first and then Hash.
            if (string.IsNullOrEmpty(entity.Location))
                yield return new BrokenRule(entity, "Location", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "location"));            
            if (string.IsNullOrEmpty(entity.Hash))
                yield return new BrokenRule(entity, "Hash", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "hash"));            
        }

        public FileReferenceValidator()
        {
        }
    }
}
