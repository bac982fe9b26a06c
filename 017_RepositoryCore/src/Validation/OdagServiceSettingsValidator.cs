/*
 * Checks OdagServiceSettings before persistence and yields a broken rule for each numeric setting
 * outside its inclusive range. It also yields a rule for an anonymous proxy user reference that is
 * empty or not found. Each range is split into a lower and an upper check, so a value can break at
 * most one of the two. Rules are produced lazily, in source order.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class OdagServiceSettingsValidator : PersistenceValidator<OdagServiceSettings>
    {
        private readonly IModelRepository<User> _repositoryUser;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(OdagServiceSettings entity, ValidatorPersistenceOperation operation)
        {
            // MaxConcurrentRequests must lie in 1 to 50 inclusive, so 0 and 51 each yield one
            // rule, while 1 and 50 pass.
            if (entity.MaxConcurrentRequests < 1) 
                yield return new BrokenRule(entity, "MaxConcurrentRequests", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxConcurrentRequests"));

            if (entity.MaxConcurrentRequests > 50) 
                yield return new BrokenRule(entity, "MaxConcurrentRequests", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxConcurrentRequests"));

            // PurgeOlderThan accepts 0 to 365 inclusive, so zero is allowed here, unlike
            // MaxConcurrentRequests.
            if (entity.PurgeOlderThan < 0) 
                yield return new BrokenRule(entity, "PurgeOlderThan", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "purgeOlderThan"));

            if (entity.PurgeOlderThan > 365) 
                yield return new BrokenRule(entity, "PurgeOlderThan", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "purgeOlderThan"));

            // AnonymousAppCleanup accepts 0 to 525600 inclusive. A negative value breaks only the
            // lower check, and a larger value breaks only the upper one.
            if (entity.AnonymousAppCleanup < 0) 
                yield return new BrokenRule(entity, "AnonymousAppCleanup", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "anonymousAppCleanup"));

            if (entity.AnonymousAppCleanup > 525600) 
                yield return new BrokenRule(entity, "AnonymousAppCleanup", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "anonymousAppCleanup"));
            
            // The proxy user is optional, so null passes. An empty ID is rejected without a
            // lookup, and only a non-empty ID reaches the user repository.
            if (entity.AnonymousProxyUser != null && entity.AnonymousProxyUser.ID == Guid.Empty) 
                yield return new BrokenRule(entity, "AnonymousProxyUser", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "anonymousProxyUser with EMPTY GuID"));
            
            if (entity.AnonymousProxyUser != null && entity.AnonymousProxyUser.ID != Guid.Empty && !_repositoryUser.ExistsByID(entity.AnonymousProxyUser.ID)) 
                yield return new BrokenRule(entity, "AnonymousProxyUser", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "anonymousProxyUser with NonExisting GuID: "+entity.AnonymousProxyUser.ID));
            
        }

        /// <summary>
        /// The user repository is the only dependency, and it is used only for the proxy user
        /// lookup.
        /// </summary>
        public OdagServiceSettingsValidator(IModelRepository<User> repositoryUser)
        {
            _repositoryUser = repositoryUser;
        }
    }
}
