/*
 * Adds two rules for a server node configuration after the base rules: a central node must have
 * the engine, proxy and scheduler services enabled, and no two roles may share a Definition.
 */
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Validation
{
  internal class ServerNodeConfigurationValidatorExtended : ServerNodeConfigurationValidator
  {
    public ServerNodeConfigurationValidatorExtended(IEntityValidator<CustomPropertyValue> validatorCustomProperties, Common.ICustomPropertiesValidator customPropertiesValidator, IModelRepository<ServiceCluster> repositoryServiceCluster) : base(validatorCustomProperties, customPropertiesValidator, repositoryServiceCluster)
    {
    }

    #region PersistenceValidator<ServerNodeConfiguration> Members

    /// <summary>
    /// Validates the persistence.
    /// </summary>
    /// <param name="entity">The entity to validate.</param>
    /// <param name="operation">The type of persistence operation.</param>
    /// <returns>An enumeration of validation rules.</returns>
    protected override IEnumerable<IBrokenRule> ValidatePersistence(ServerNodeConfiguration entity, ValidatorPersistenceOperation operation)
    {
      IEnumerable<IBrokenRule> baseRules = base.ValidatePersistence(entity, operation);
      if (baseRules != null)
      {
        foreach (IBrokenRule rule in baseRules)
        {
          yield return rule;
        }
      }

      if (entity.IsCentral)
      {
        // One disabled service is enough, and only one rule is yielded even when all three are
        // disabled; non-central nodes skip this check.
        if (!entity.EngineEnabled || !entity.ProxyEnabled || !entity.SchedulerEnabled)
        {
          yield return new BrokenRule(entity, () => QRS.repository_core_validation_servernodeconfigurationvalidatorextended_required_services);
        }
      }

      // Roles are grouped by Definition, and any group of two or more gives a single rule however
      // many definitions repeat.
      if (entity.Roles.GroupBy(x => x.Definition).Any(x => x.Count() > 1))
      {
        yield return new BrokenRule(entity, () => QRS.repository_core_validation_servernodeconfigurationvalidatorextended_duplicated_roles_not_allowed);
      }
    }

    #endregion
  }
}
