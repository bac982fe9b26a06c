/*
 * Checks an OdagEngineGroup before persistence. Name is required, at most 255 characters, and must
 * be free of characters that are illegal in file system names. Description is optional with a
 * 512-character limit. Owner is required and must exist in the user repository injected through
 * the constructor.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

#pragma warning disable 1591

namespace Repository.Core.Validation
{
    internal class OdagEngineGroupValidator : PersistenceValidator<OdagEngineGroup>
    {
        /// <summary>
        /// User repository from the constructor; it is queried only for a non-empty Owner ID.
        /// </summary>
        private readonly IModelRepository<User> _repositoryUser;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(OdagEngineGroup entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name))
            {
                if (entity.Name.Length < 1)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.Name),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "name" }));
                }

                if (entity.Name.Length > 255)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.Name),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "name" }));
                }
            }

            // A null or empty Name yields one rule here and skips both the length and the
            // character checks.
            if (string.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity,
                    nameof(entity.Name),
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        new object[] { "name" }));
            }

            // The pattern rejects backslash, slash, colon, asterisk, question mark, double quote,
            // angle brackets, pipe and control characters 0 to 31. The + requires at least one
            // character. The Regex is built anew on each enumeration.
            if (!string.IsNullOrEmpty(entity.Name))
            {
                // Regular expression matching names free of characters that are illegal in file system names
                var fileSystemNamePattern = new Regex(
                    @"^[^\\/:*?""<>|\x00-\x1f]+$",
                    RegexOptions.IgnoreCase);

                // Example: "Sales/EU" fails because of the slash, while "Sales EU" passes. A
                // too-long name that also has a bad character yields two rules naming Name.
                if (!fileSystemNamePattern.IsMatch(entity.Name))
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.Name),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "name" }));
                }
            }

            if (!string.IsNullOrEmpty(entity.Description))
            {
                // Description is optional. Only a value over 512 characters is rejected.
                if (entity.Description.Length > 512)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.Description),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "description" }));
                }
            }

            // A null Owner and a Guid.Empty Owner ID both give the "owner" rule, and the lookup
            // below then does not run.
            if (entity.Owner == null || entity.Owner.ID == System.Guid.Empty)
            {
                yield return new BrokenRule(entity,
                    nameof(entity.Owner),
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        new object[] { "owner" }));
            }

            if (entity.Owner != null)
            {
                if (entity.Owner.ID != System.Guid.Empty)
                {
                    // Costs one repository query per enumeration. The missing owner's ID is
                    // written into the message.
                    if (!_repositoryUser.ExistsByID(entity.Owner.ID))
                    {
                        yield return new BrokenRule(entity,
                            nameof(entity.Owner),
                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                new object[] { $@"owner with NonExisting GuID: {entity.Owner.ID.ToString()}" }));
                    }
                }
            }
        }

        public OdagEngineGroupValidator(
            IModelRepository<User> repositoryUser)
        {
            _repositoryUser = repositoryUser;
        }
    }
}
