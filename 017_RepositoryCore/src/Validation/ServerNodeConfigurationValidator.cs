/*
 * Checks a server node configuration before it is saved and returns the problems it finds as
 * broken rules. Plain fields are checked first. The referenced service cluster is then looked up
 * through the injected repository. Last, each custom property value, and then the entity's custom
 * properties as a whole, go to the two injected validators, whose rules are passed on unchanged.
 * Because the method is an iterator, nothing runs until the caller enumerates the result, and that
 * includes the repository lookup.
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
	internal class ServerNodeConfigurationValidator : PersistenceValidator<ServerNodeConfiguration>
	{
		private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
		private readonly ICustomPropertiesValidator _customPropertiesValidator;
		private readonly IModelRepository<ServiceCluster> _repositoryServiceCluster;

		protected override IEnumerable<IBrokenRule> ValidatePersistence(ServerNodeConfiguration entity, ValidatorPersistenceOperation operation)
		{
			// An over-long name and a missing name produce the same message but can never both
			// apply to one value. For example, a 300-character name gives one rule, and so does an
			// empty one.
			if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
				yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
			if (string.IsNullOrEmpty(entity.Name))
				yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
			if (!string.IsNullOrEmpty(entity.HostName) && entity.HostName.Length > 255)
				yield return new BrokenRule(entity, "HostName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "hostName" }));
			// The result of the inherited HostnameIsValid call alone decides this rule, separately
			// from the length check above.
			if (!HostnameIsValid(entity.HostName, false))
				yield return new BrokenRule(entity, "HostName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "hostName" }));
			if (!string.IsNullOrEmpty(entity.Temporaryfilepath) && entity.Temporaryfilepath.Length > 255)
				yield return new BrokenRule(entity, "Temporaryfilepath", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "temporaryfilepath" }));
			// The two ServiceCluster checks exclude each other. ExistsByID is only called once an
			// ID is set, and its message appends that ID.
			if (entity.ServiceCluster == null || entity.ServiceCluster.ID == default)
				yield return new BrokenRule(entity, "ServiceCluster", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "serviceCluster" }));
			if (entity.ServiceCluster != null && entity.ServiceCluster.ID != default && !_repositoryServiceCluster.ExistsByID(entity.ServiceCluster.ID))
				yield return new BrokenRule(entity, "ServiceCluster", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "serviceCluster with NonExisting GuID: " + entity.ServiceCluster.ID }));
			foreach (var customProperty in entity.CustomProperties)
			{
				IEnumerable<IBrokenRule> brokenRules;
				// Rules come back through the out parameter, using the parent's operation.
				_validatorCustomProperties.ValidatePersistence(customProperty, operation, out brokenRules);
				foreach (var brokenRule in brokenRules)
					yield return brokenRule;
			}
			foreach (var brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity))
				yield return brokenRule;
		}

		public ServerNodeConfigurationValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties, ICustomPropertiesValidator customPropertiesValidator, IModelRepository<ServiceCluster> repositoryServiceCluster)
		{
			_validatorCustomProperties = validatorCustomProperties;
			_customPropertiesValidator = customPropertiesValidator;
			_repositoryServiceCluster = repositoryServiceCluster;
		}
	}
}
