/*
 * Accepts every file extension whitelist: its validation yields no broken rules, and the validator
 * takes no dependencies.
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
    internal class FileExtensionWhiteListValidator 
        : PersistenceValidator<FileExtensionWhiteList>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(FileExtensionWhiteList entity, ValidatorPersistenceOperation operation)
        {

            // Ends the iterator at once, so enumeration returns an empty sequence for any entity
            // and any operation.
            yield break;
        }

        public FileExtensionWhiteListValidator()
        {
        }
    }
}
