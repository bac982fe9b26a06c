/*
 * Checks that a heartbeat points at a server node configuration with a set ID that the injected
 * repository reports as existing. Each problem is yielded as a broken rule when the caller
 * enumerates the result.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class ServerNodeHeartbeatValidator : PersistenceValidator<ServerNodeHeartbeat>
	{
		private readonly IModelRepository<ServerNodeConfiguration> _repositoryServerNodeConfiguration;

		protected override IEnumerable<IBrokenRule> ValidatePersistence(ServerNodeHeartbeat entity, ValidatorPersistenceOperation operation)
		{
			// The two checks exclude each other, so a heartbeat gets at most one
			// ServerNodeConfiguration rule. The repository is queried only when the ID is set, and
			// a failed lookup puts that ID in the message.
			if (entity.ServerNodeConfiguration == null || entity.ServerNodeConfiguration.ID == default)
				yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "serverNodeConfiguration" }));
			if (entity.ServerNodeConfiguration != null && entity.ServerNodeConfiguration.ID != default && !_repositoryServerNodeConfiguration.ExistsByID(entity.ServerNodeConfiguration.ID))
				yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "serverNodeConfiguration with NonExisting GuID: " + entity.ServerNodeConfiguration.ID }));
		}

		public ServerNodeHeartbeatValidator(IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration)
		{
			_repositoryServerNodeConfiguration = repositoryServerNodeConfiguration;
		}
	}
}
