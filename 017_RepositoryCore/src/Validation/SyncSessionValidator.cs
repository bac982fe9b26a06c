/*
 * Checks a SyncSession before it is persisted, yielding an invalid-value rule for each failed
 * check. NegotiationResult must be non-empty, and ServerNodeConfiguration must be a reference with
 * a set ID that exists in the injected repository. The method is an iterator, so the repository
 * lookup runs only when the caller enumerates that far.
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
  internal class SyncSessionValidator : PersistenceValidator<SyncSession>
  {
    /// <summary>
    /// Used only to confirm that the referenced node configuration exists.
    /// </summary>
    private readonly IModelRepository<ServerNodeConfiguration> _repositoryServerNodeConfiguration;

    protected override IEnumerable<IBrokenRule> ValidatePersistence(SyncSession entity, ValidatorPersistenceOperation operation)
    {
      if (string.IsNullOrEmpty(entity.NegotiationResult))
        yield return new BrokenRule(entity, "NegotiationResult", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "negotiationResult"));

      // A null reference or an empty Guid fails here and never reaches the lookup below, so at
      // most one ServerNodeConfiguration rule is reported.
      if (entity.ServerNodeConfiguration == null || entity.ServerNodeConfiguration.ID == default(Guid))
        yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration"));

      // Example: a set ID that is unknown to the repository fails here, with the ID appended to
      // the message argument.
      if(entity.ServerNodeConfiguration != null && entity.ServerNodeConfiguration.ID!=default(Guid) && !_repositoryServerNodeConfiguration.ExistsByID(entity.ServerNodeConfiguration.ID))
        yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration with NonExisting GuID: "+entity.ServerNodeConfiguration.ID.ToString()));
    }

    public SyncSessionValidator(IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration)
    {
      _repositoryServerNodeConfiguration = repositoryServerNodeConfiguration;
    }
  }
}
