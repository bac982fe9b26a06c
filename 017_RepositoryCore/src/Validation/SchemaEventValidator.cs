/*
 * Validates a SchemaEvent before it is persisted: required, length-capped time zone, name and
 * increment description, an optional operational reference that must exist, and links to exactly
 * one of three task kinds. Each check yields its own BrokenRule, so one entity can report several
 * problems. The method is an iterator, so the checks and repository lookups run only while the
 * caller enumerates the result. The four injected repositories are used only for existence lookups
 * by ID.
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
    internal class SchemaEventValidator : PersistenceValidator<SchemaEvent>
    {
        /// <summary>
        /// Repositories are queried only through ExistsByID, and only for references whose ID is
        /// non-empty.
        /// </summary>
        private readonly IModelRepository<SchemaEventOperational> _repositorySchemaEventOperational;
        private readonly IModelRepository<ReloadTask> _repositoryReloadTask;
        private readonly IModelRepository<UserSyncTask> _repositoryUserSyncTask;
        private readonly IModelRepository<ExternalProgramTask> _repositoryExternalProgramTask;

        /// <summary>
        /// Every message uses the same invalid-value template; the object array argument names the
        /// offending field and, for a missing operational record, the ID that was looked up.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(SchemaEvent entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.TimeZone) && entity.TimeZone.Length < 1)
                yield return new BrokenRule(entity, nameof(entity.TimeZone), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "timeZone" }));

            // A time zone of 101 characters fails here; a null or empty one skips this check and
            // fails the next one instead.
            if (!string.IsNullOrEmpty(entity.TimeZone) && entity.TimeZone.Length > 100)
                yield return new BrokenRule(entity, nameof(entity.TimeZone), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "timeZone" }));

            if (string.IsNullOrEmpty(entity.TimeZone))
                yield return new BrokenRule(entity, nameof(entity.TimeZone), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "timeZone" }));

            // IncrementDescription must be present but has no length cap.
            if (string.IsNullOrEmpty(entity.IncrementDescription))
                yield return new BrokenRule(entity, nameof(entity.IncrementDescription), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "incrementDescription" }));

            // Name is capped at 500 characters, and a null or empty name is reported separately
            // just below, so each name problem yields one rule.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 500)
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));

            if (string.IsNullOrEmpty(entity.Name))
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));

            //Operational
            if (entity.Operational != null && entity.Operational.ID == new Guid())
                yield return new BrokenRule(entity, "Operational", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "operational with EMPTY GuID" }));

            // The empty-ID case is excluded because the previous rule already covers it, so the
            // lookup runs only for a real ID. A null Operational reference is allowed.
            if (entity.Operational != null && entity.Operational.ID != new Guid() && !_repositorySchemaEventOperational.ExistsByID(entity.Operational.ID))
                yield return new BrokenRule(entity, "Operational", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "operational with NonExisting GuID: " + entity.Operational.ID }));


            // Counts the task references that carry a non-empty ID. The total is checked after all
            // three task kinds have been examined.
            int setRefCount = 0;
            
            //ReloadTask
            if (entity.ReloadTask != null && entity.ReloadTask.ID == new Guid())
                yield return new BrokenRule(entity, "ReloadTask", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "reloadTask" }));

            // A reference with an empty ID gets its own rule above and does not count toward
            // setRefCount.
            if (entity.ReloadTask != null && entity.ReloadTask.ID != new Guid())
            {
                setRefCount++;
                    
                // A reference to a task that does not exist still counts toward setRefCount, so it
                // gets this rule but does not trigger the count rule.
                if (!_repositoryReloadTask.ExistsByID(entity.ReloadTask.ID))
                    yield return new BrokenRule(entity, "ReloadTask", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "reloadTask" }));
            }

            //UserSyncTask
            if (entity.UserSyncTask != null && entity.UserSyncTask.ID == new Guid())
                yield return new BrokenRule(entity, "UserSyncTask", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "userSyncTask" }));

            // Same pattern as ReloadTask: a non-empty ID counts, then its existence is checked.
            if (entity.UserSyncTask != null && entity.UserSyncTask.ID != new Guid())
            {
                setRefCount++;
                    
                if (!_repositoryUserSyncTask.ExistsByID(entity.UserSyncTask.ID))
                    yield return new BrokenRule(entity, "UserSyncTask", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "userSyncTask" }));
            }

            //ExternalProgramTask
            if (entity.ExternalProgramTask != null && entity.ExternalProgramTask.ID == new Guid())
                yield return new BrokenRule(entity, "ExternalProgramTask", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "externalProgramTask" }));

            // Same pattern for ExternalProgramTask, the last of the three kinds counted.
            if (entity.ExternalProgramTask != null && entity.ExternalProgramTask.ID != new Guid())
            {
                setRefCount++;
                    
                if (!_repositoryExternalProgramTask.ExistsByID(entity.ExternalProgramTask.ID))
                    yield return new BrokenRule(entity, "ExternalProgramTask", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "externalProgramTask" }));
            }
            
            // Exactly one task reference must be set. For example, ReloadTask plus UserSyncTask
            // gives 2 and no task gives 0, and both fail. This rule uses the overload without a
            // property name because it concerns the three fields together.
            if (setRefCount != 1)
                yield return new BrokenRule(entity, new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "reloadTask,userSyncTask,externalProgramTask" }));
        }

        /// <summary>
        /// Stores the repositories as given, with no checks. They are first used when the returned
        /// rule sequence is enumerated.
        /// </summary>
        public SchemaEventValidator(
            IModelRepository<SchemaEventOperational> repositorySchemaEventOperational,
            IModelRepository<ReloadTask> repositoryReloadTask,
            IModelRepository<UserSyncTask> repositoryUserSyncTask,
            IModelRepository<ExternalProgramTask> repositoryExternalProgramTask)
        {
            _repositorySchemaEventOperational = repositorySchemaEventOperational;
            _repositoryReloadTask = repositoryReloadTask;
            _repositoryUserSyncTask = repositoryUserSyncTask;
            _repositoryExternalProgramTask = repositoryExternalProgramTask;
        }
    }
}
