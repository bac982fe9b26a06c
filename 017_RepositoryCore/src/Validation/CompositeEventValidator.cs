/*
 * Checks a CompositeEvent before persistence. It covers the event's name, its optional operational
 * reference, its required time constraint and its single task reference, then delegates to nested
 * validators for the time constraint and for every rule it owns. The own-field checks run first
 * and query injected repositories with ExistsByID, and the nested violations are then passed
 * through unchanged. Everything is produced lazily through yield, so nothing runs until the caller
 * enumerates the result, including the repository lookups and the nested validation. The
 * task-reference logic matches CompositeEventRuleValidator, so an event, like each of its rules,
 * must name exactly one task.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class CompositeEventValidator : PersistenceValidator<CompositeEvent>
    {
        /// <summary>
        /// Validates the event's TimeConstraint; its violations are appended after this class's own
        /// checks.
        /// </summary>
        private readonly IEntityValidator<CompositeEventTimeConstraint> _validatorTimeConstraint;
        /// <summary>
        /// Applied to each element of CompositeRules in turn, with the same operation passed
        /// through.
        /// </summary>
        private readonly IEntityValidator<CompositeEventRule> _validatorCompositeRules;
        private readonly IModelRepository<CompositeEventOperational> _repositoryCompositeEventOperational;
        private readonly IModelRepository<ReloadTask> _repositoryReloadTask;
        private readonly IModelRepository<UserSyncTask> _repositoryUserSyncTask;
        private readonly IModelRepository<ExternalProgramTask> _repositoryExternalProgramTask;

        /// <summary>
        /// Result order: name, operational, time-constraint presence, task references, task count,
        /// then time-constraint details, then each rule's violations in collection order.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(CompositeEvent entity, ValidatorPersistenceOperation operation)
        {
            // Names longer than 500 characters are rejected: a 500-character name passes and a
            // 501-character one yields this rule. The null-or-empty guard leaves a missing name to
            // the next check alone.
            if (!String.IsNullOrEmpty(entity.Name) && entity.Name.Length > 500)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            // A null or empty name must be filled in, and because of the guard above it yields
            // exactly one Name rule rather than two.
            if (string.IsNullOrEmpty(entity.Name))
            {
                yield return
                    new BrokenRule(entity, "Name",
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "name"));
            }

            // Operational may be null; an attached one whose ID is Guid.Empty is rejected without
            // a lookup.
            if (entity.Operational != null && entity.Operational.ID == Guid.Empty)
            {
                yield return
                    new BrokenRule(entity, "Operational",
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "operational with EMPTY GuID"));
            }

            // Existence is checked only for a non-empty ID, so each operational reference yields
            // at most one of these rules.
            if (entity.Operational != null && entity.Operational.ID != Guid.Empty &&
                !_repositoryCompositeEventOperational.ExistsByID(entity.Operational.ID))
            {
                yield return
                    new BrokenRule(entity, "Operational",
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "operational with NonExisting GuID: " + entity.Operational.ID));
            }

            // Shared out target for both nested validators below; each call assigns it before it
            // is read.
            IEnumerable<IBrokenRule> ruleViolations;
            // A missing time constraint is reported here, and its nested validation is skipped
            // further down.
            if (entity.TimeConstraint == null)
            {
                yield return
                    new BrokenRule(entity, "TimeConstraint",
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "timeConstraint"));
            }

            // Counts task references that carry a non-empty ID, before their existence is checked;
            // references with an empty ID are reported but not counted.
            int setRefCount = 0;

            if (entity.ReloadTask != null && entity.ReloadTask.ID == Guid.Empty)
            {
                yield return
                    new BrokenRule(entity, "ReloadTask",
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "reloadTask"));
            }

            // A task that fails the lookup still counts, so a single missing ReloadTask yields its
            // own rule but not the count rule.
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

            // Exactly one task must be referenced. Two valid references give a count of 2 and this
            // entity-level rule, which names no single property.
            if (setRefCount != 1)
            {
                yield return
                    new BrokenRule(entity,
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            "reloadTask,userSyncTask,externalProgramTask"));
            }

            if (entity.TimeConstraint != null)
            {
                // The nested result comes back through the out parameter; the call's return value
                // is not used, and each returned rule is yielded unchanged.
                _validatorTimeConstraint.ValidatePersistence(entity.TimeConstraint, operation, out ruleViolations);
                foreach (IBrokenRule ruleViolation in ruleViolations)
                {
                    yield return ruleViolation;
                }
            }
            // CompositeRules is enumerated without a null check, so it must be non-null; an empty
            // collection adds no rules.
            foreach (CompositeEventRule testCompositeRule in entity.CompositeRules)
            {
                _validatorCompositeRules.ValidatePersistence(testCompositeRule, operation, out ruleViolations);
                foreach (IBrokenRule ruleViolation in ruleViolations)
                {
                    yield return ruleViolation;
                }
            }
        }

        /// <summary>
        /// Stores the injected validators and repositories; every field is readonly and assigned
        /// only here.
        /// </summary>
        public CompositeEventValidator(
            IEntityValidator<CompositeEventTimeConstraint> validatorTimeConstraint,
            IEntityValidator<CompositeEventRule> validatorCompositeRules,
            IModelRepository<CompositeEventOperational> repositoryCompositeEventOperational,
            IModelRepository<ReloadTask> repositoryReloadTask,
            IModelRepository<UserSyncTask> repositoryUserSyncTask,
            IModelRepository<ExternalProgramTask> repositoryExternalProgramTask)
        {
            _validatorTimeConstraint = validatorTimeConstraint;
            _validatorCompositeRules = validatorCompositeRules;
            _repositoryCompositeEventOperational = repositoryCompositeEventOperational;
            _repositoryReloadTask = repositoryReloadTask;
            _repositoryUserSyncTask = repositoryUserSyncTask;
            _repositoryExternalProgramTask = repositoryExternalProgramTask;
        }
    }
}
