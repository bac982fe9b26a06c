/*
 * Validates a service status before persistence by checking only its server node configuration
 * reference. A null reference or an empty ID yields one rule. Otherwise the repository is asked
 * whether that ID exists, and a missing node yields a rule that carries the ID. The lookup runs
 * lazily, when the result is enumerated.
 */
using System;
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Localization;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Garvovex.Sense.Common;

namespace Repository.Core.Validation
{
    internal class ServiceStatusValidator : PersistenceValidator<ServiceStatus>
    {
        private readonly IModelRepository<ServerNodeConfiguration> _repositoryServerNodeConfiguration;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(ServiceStatus entity, ValidatorPersistenceOperation operation)
        {
            // The following check is guarded against the same null and empty cases, so at most one
            // rule comes from these two checks.
            if (entity.ServerNodeConfiguration == null || entity.ServerNodeConfiguration.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration"));
            }
            // ExistsByID is only called for a non-empty ID.
            if (entity.ServerNodeConfiguration != null && entity.ServerNodeConfiguration.ID != Guid.Empty && !_repositoryServerNodeConfiguration.ExistsByID(entity.ServerNodeConfiguration.ID))
            {
                yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration with NonExisting GuID: " + entity.ServerNodeConfiguration.ID.ToString()));
            }
        }

        public ServiceStatusValidator(IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration)
        {
            _repositoryServerNodeConfiguration = repositoryServerNodeConfiguration;
        }
    }
}
