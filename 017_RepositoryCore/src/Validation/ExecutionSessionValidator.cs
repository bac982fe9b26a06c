/*
 * Checks an execution session before persistence, combining field rules with lookups that confirm
 * referenced records exist. Six injected repositories serve only those existence checks, one per
 * referenced type. The retry count, user, executing node and execution result are validated first,
 * and the app is optional; after that, exactly one of the reload, user sync or external program
 * task references must be set. For each reference, an empty ID and a missing record are separate,
 * mutually exclusive rules, so a single reference yields at most one rule. Because the method is
 * an iterator, repository lookups happen only as the caller enumerates.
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
    internal class ExecutionSessionValidator : PersistenceValidator<ExecutionSession>
    {
        /// <summary>
        /// Each repository is consulted only through ExistsByID, after the matching reference is
        /// known to be non-null with a non-empty ID.
        /// </summary>
        private readonly IModelRepository<SchedulerService> _repositorySchedulerService;
        private readonly IModelRepository<ExecutionResult> _repositoryExecutionResult;
        private readonly IModelRepository<App> _repositoryApp;
        private readonly IModelRepository<ReloadTask> _repositoryReloadTask;
        private readonly IModelRepository<UserSyncTask> _repositoryUserSyncTask;
        private readonly IModelRepository<ExternalProgramTask> _repositoryExternalProgramTask;

        public ExecutionSessionValidator(
            IModelRepository<SchedulerService> repositorySchedulerService,
            IModelRepository<ExecutionResult> repositoryExecutionResult,
            IModelRepository<App> repositoryApp,
            IModelRepository<ReloadTask> repositoryReloadTask,
            IModelRepository<UserSyncTask> repositoryUserSyncTask,
            IModelRepository<ExternalProgramTask> repositoryExternalProgramTask)
        {
            _repositorySchedulerService = repositorySchedulerService;
            _repositoryExecutionResult = repositoryExecutionResult;
            _repositoryApp = repositoryApp;
            _repositoryReloadTask = repositoryReloadTask;
            _repositoryUserSyncTask = repositoryUserSyncTask;
            _repositoryExternalProgramTask = repositoryExternalProgramTask;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(ExecutionSession entity, ValidatorPersistenceOperation operation)
        {
            // Retries must lie in 0 to 100 inclusive. For example, 101 fails the upper check below
            // and -1 fails this one, and each yields one rule.
            if (entity.Retries < 0)
            {
                yield return new BrokenRule(entity, nameof(entity.Retries), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "retries"));
            }

            if (entity.Retries > 100)
            {
                yield return new BrokenRule(entity, nameof(entity.Retries), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "retries"));
            }

            if (!string.IsNullOrEmpty(entity.User) && entity.User.Length < 0)
            {
                yield return new BrokenRule(entity, nameof(entity.User), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "user"));
            }

            // A user longer than 250 characters is rejected; exactly 250 passes.
            if (!string.IsNullOrEmpty(entity.User) && entity.User.Length > 250)
            {
                yield return new BrokenRule(entity, nameof(entity.User), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "user"));
            }

            // The user is required: null or empty yields a rule here, and the two length checks
            // above skip that case because they require a non-empty value.
            if (string.IsNullOrEmpty(entity.User))
            {
                yield return new BrokenRule(entity, nameof(entity.User), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "user"));
            }

            // The executing node is required: a missing reference and an empty ID both yield the
            // same rule, and only a non-empty ID goes on to the lookup below.
            if (entity.ExecutingNode == null || entity.ExecutingNode.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.ExecutingNode), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "executingNode"));
            }

            // The message appends the ID, so the rule names the scheduler service record that
            // could not be found.
            if (entity.ExecutingNode != null && entity.ExecutingNode.ID != Guid.Empty && !_repositorySchedulerService.ExistsByID(entity.ExecutingNode.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.ExecutingNode), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "executingNode with NonExisting GuID: " + entity.ExecutingNode.ID));
            }

            // The execution result follows the same required pattern as the executing node.
            if (entity.ExecutionResult == null || entity.ExecutionResult.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.ExecutionResult), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "executionResult"));
            }

            if (entity.ExecutionResult != null && entity.ExecutionResult.ID != Guid.Empty && !_repositoryExecutionResult.ExistsByID(entity.ExecutionResult.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.ExecutionResult), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "executionResult with NonExisting GuID: " + entity.ExecutionResult.ID));
            }

            // Unlike the node and the result, the app may be null; only a reference that is
            // present must carry the non-empty ID of an existing app.
            if (entity.App != null && entity.App.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.App), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app with EMPTY GuID"));
            }

            if (entity.App != null && entity.App.ID != Guid.Empty && !_repositoryApp.ExistsByID(entity.App.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.App), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app with NonExisting GuID: " + entity.App.ID));
            }

            // Counts task references that carry a non-empty ID, whether or not the record exists,
            // so the final rule enforces exactly one task kind independently of the lookups.
            var setRefCount = 0;

            // An empty task ID yields its own rule and is not counted, so a session whose only
            // task has an empty ID also fails the count check at the end.
            if (entity.ReloadTask != null && entity.ReloadTask.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.ReloadTask), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "reloadTask"));
            }

            if (entity.ReloadTask != null && entity.ReloadTask.ID != Guid.Empty)
            {
                setRefCount++;
                if (!_repositoryReloadTask.ExistsByID(entity.ReloadTask.ID))
                {
                    yield return new BrokenRule(entity, nameof(entity.ReloadTask), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "reloadTask"));
                }
            }

            if (entity.UserSyncTask != null && entity.UserSyncTask.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.UserSyncTask), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "userSyncTask"));
            }

            if (entity.UserSyncTask != null && entity.UserSyncTask.ID != Guid.Empty)
            {
                setRefCount++;
                if (!_repositoryUserSyncTask.ExistsByID(entity.UserSyncTask.ID))
                {
                    yield return new BrokenRule(entity, nameof(entity.UserSyncTask), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "userSyncTask"));
                }
            }

            if (entity.ExternalProgramTask != null && entity.ExternalProgramTask.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.ExternalProgramTask), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "externalProgramTask"));
            }

            if (entity.ExternalProgramTask != null && entity.ExternalProgramTask.ID != Guid.Empty)
            {
                setRefCount++;
                if (!_repositoryExternalProgramTask.ExistsByID(entity.ExternalProgramTask.ID))
                {
                    yield return new BrokenRule(entity, nameof(entity.ExternalProgramTask), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "externalProgramTask"));
                }
            }

            // For example, reload and user sync tasks both set gives 2, and no task set gives 0.
            // Either case yields this rule, which names no single property because it concerns all
            // three.
            if (setRefCount != 1)
            {
                yield return new BrokenRule(entity, new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "reloadTask,userSyncTask,externalProgramTask"));
            }
        }
    }
}
