/*
 * Validates a TempContent before persistence. An optional AnonymousOwnerUserId is limited to 255
 * characters, LogicalPath is required, and Owner must be a reference with a set ID that exists in
 * the injected user repository. Failed checks are yielded as invalid-value rules in order, and the
 * user lookup runs only when enumeration reaches it.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Localization;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
  internal class TempContentValidator : PersistenceValidator<TempContent>
  {
    /// <summary>
    /// Used only to confirm that the owner's ID belongs to an existing user.
    /// </summary>
    private readonly IModelRepository<User> _repositoryUser;

    protected override IEnumerable<IBrokenRule> ValidatePersistence(TempContent entity, ValidatorPersistenceOperation operation)
    {
      if (!string.IsNullOrEmpty(entity.AnonymousOwnerUserId) && entity.AnonymousOwnerUserId.Length < 1)
        yield return new BrokenRule(entity, "AnonymousOwnerUserId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "anonymousOwnerUserId"));

      // The ID is optional: null or empty passes, and only more than 255 characters fails.
      if (!string.IsNullOrEmpty(entity.AnonymousOwnerUserId) && entity.AnonymousOwnerUserId.Length > 255)
        yield return new BrokenRule(entity, "AnonymousOwnerUserId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "anonymousOwnerUserId"));

      if (string.IsNullOrEmpty(entity.LogicalPath))
        yield return new BrokenRule(entity, "LogicalPath", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "logicalPath"));

      // A null Owner or an empty Guid fails here and never reaches the lookup below, which keeps
      // the two Owner rules exclusive.
      if (entity.Owner == null || entity.Owner.ID == default(Guid))
        yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner"));

      // Example: a set ID with no matching user fails here, and the ID text is appended to the
      // message argument.
      if(entity.Owner != null && entity.Owner.ID!=default(Guid) && !_repositoryUser.ExistsByID(entity.Owner.ID))
        yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner with NonExisting GuID: "+entity.Owner.ID.ToString()));
    }

    public TempContentValidator(IModelRepository<User> repositoryUser)
    {
      _repositoryUser = repositoryUser;
    }
  }
}
