/*
 * Checks a CompositeEventRule before persistence. It confirms that each reference the rule carries
 * points at a stored record and that the rule targets exactly one task. The constructor receives
 * one repository per referenced type, and the validation method only queries them through
 * ExistsByID. Violations are produced lazily through yield, so the repository lookups happen while
 * the caller enumerates the result, not when the method is called. The optional operational
 * reference and the three task references are each checked in two steps, first for an empty ID and
 * then for existence, and a final entity-level rule enforces the single-task count.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Garvovex.Sense.Common;
using System;

namespace Repository.Core.Validation
{
    internal class CompositeEventRuleValidator : PersistenceValidator<CompositeEventRule>
    {
        /// <summary>
        /// Used to confirm that a non-empty Operational ID exists in storage; the other three
        /// repositories do the same for their task types.
        /// </summary>
        private readonly IModelRepository<CompositeEventRuleOperational> _repositoryCompositeEventRuleOperational;
        private readonly IModelRepository<ReloadTask> _repositoryReloadTask;
        private readonly IModelRepository<UserSyncTask> _repositoryUserSyncTask;
        private readonly IModelRepository<ExternalProgramTask> _repositoryExternalProgramTask;
        /// <summary>
        /// Yields one BrokenRule per problem found, in source order; each rule names the offending
        /// property, except the final count rule, which names none.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(CompositeEventRule entity,
            ValidatorPersistenceOperation operation)
        {
            // A null Operational is allowed; only a present reference whose ID is Guid.Empty is
            // rejected, and that case skips the lookup below.
            if (entity.Operational != null && entity.Operational.ID == Guid.Empty)
            {
                yield return
                    new BrokenRule(entity, "Operational",
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "operational with EMPTY GuID"));
            }

            // The Guid.Empty guard keeps the repository from being queried for an ID already known
            // to be invalid, so each reference yields at most one of these two rules.
            if (entity.Operational != null && entity.Operational.ID != Guid.Empty &&
                !_repositoryCompositeEventRuleOperational.ExistsByID(entity.Operational.ID))
            {
                yield return
                    new BrokenRule(entity, "Operational",
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "operational with NonExisting GuID: " + entity.Operational.ID));
            }

            // Counts task references with a non-empty ID, whether or not they exist in storage;
            // references with an empty ID are reported but not counted.
            int setRefCount = 0;

            if (entity.ReloadTask != null && entity.ReloadTask.ID == Guid.Empty)
            {
                yield return
                    new BrokenRule(entity, "ReloadTask",
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "reloadTask"));
            }

            // The count rises before the existence check, so a missing task still counts toward
            // the single-task rule and only gets its own ReloadTask rule.
            if (entity.ReloadTask != null && entity.ReloadTask.ID != Guid.Empty)
            {
                setRefCount++;
                if (!_repositoryReloadTask.ExistsByID(entity.ReloadTask.ID))
                {
                    yield return
                        new BrokenRule(entity, "ReloadTask",
                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                "reloadTask"));
                }
            }

            if (entity.UserSyncTask != null && entity.UserSyncTask.ID == Guid.Empty)
            {
                yield return
                    new BrokenRule(entity, "UserSyncTask",
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "userSyncTask"));
            }

            if (entity.UserSyncTask != null && entity.UserSyncTask.ID != Guid.Empty)
            {
                setRefCount++;
                if (!_repositoryUserSyncTask.ExistsByID(entity.UserSyncTask.ID))
                {
                    yield return
                        new BrokenRule(entity, "UserSyncTask",
                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                "userSyncTask"));
                }
            }

            if (entity.ExternalProgramTask != null && entity.ExternalProgramTask.ID == Guid.Empty)
            {
                yield return
                    new BrokenRule(entity, "ExternalProgramTask",
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "externalProgramTask"));
            }

            if (entity.ExternalProgramTask != null && entity.ExternalProgramTask.ID != Guid.Empty)
            {
                setRefCount++;
                if (!_repositoryExternalProgramTask.ExistsByID(entity.ExternalProgramTask.ID))
                {
                    yield return
                        new BrokenRule(entity, "ExternalProgramTask",
                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                "externalProgramTask"));
                }
            }

            // Exactly one task must be referenced. Example: a ReloadTask with a valid ID plus a
            // UserSyncTask with a valid ID gives a count of 2 and this rule. A lone ReloadTask
            // with Guid.Empty gives 0, so it yields both the empty-ID rule and this one.
            if (setRefCount != 1)
            {
                yield return
                    new BrokenRule(entity,
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "reloadTask,userSyncTask,externalProgramTask"));
            }
        }

        /// <summary>
        /// Stores the injected repositories; the fields are readonly and set only here.
        /// </summary>
        public CompositeEventRuleValidator(
            IModelRepository<CompositeEventRuleOperational> repositoryCompositeEventRuleOperational,
            IModelRepository<ReloadTask> repositoryReloadTask,
            IModelRepository<UserSyncTask> repositoryUserSyncTask,
            IModelRepository<ExternalProgramTask> repositoryExternalProgramTask)
        {
            _repositoryCompositeEventRuleOperational = repositoryCompositeEventRuleOperational;
            _repositoryReloadTask = repositoryReloadTask;
            _repositoryUserSyncTask = repositoryUserSyncTask;
            _repositoryExternalProgramTask = repositoryExternalProgramTask;
        }
    }
}
