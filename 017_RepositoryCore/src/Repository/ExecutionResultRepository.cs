/*
 * Stores task execution results and adds behaviour around the base repository. Each result added
 * or updated with status FinishedSuccess queues a background maintenance job for its task. Reads
 * fill in whether the script log file exists on disk. Deletes remove the results' details and file
 * references, hand file deletions to the transaction utility and then delete the results, all in
 * one transaction. A single get loads the result with elevated privileges and then requires
 * VerifyTaskSecurity to accept it, which it does if the result's task can be found or the security
 * filter passes the result; otherwise a SecurityException is thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Common;
using Repository.Core.BackgroundWork;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent.Common;
using Repository.Core.Expressions;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Core.Maintenance.ExecutionResults;

namespace Repository.Core.Repository
{
    internal class ExecutionResultRepository : ModelRepository<ExecutionResult>, IExecutionResultRepository
    {
        private readonly IFileSystem _fileSystem;
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IQSLog _log;
        private readonly IModelRepository<ExecutionResultDetail> _detailsRepository;
        private readonly IFileDataLocationTranslator _fileDataLocationTranslator;
        private readonly IBackgroundWorkManager _backgroundWorkManager;
        /// <summary>
        /// Builds a maintenance job for a list of task IDs; TriggerExecutionResultMaintenance
        /// always passes a one-element list.
        /// </summary>
        private readonly Func<IEnumerable<Guid>, ExecutionResultMaintenance> _executionResultMaintenanceProvider;
        private readonly IModelRepository<FileReference> _fileReferenceRepository;

        public ExecutionResultRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<ExecutionResult> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<ExecutionResult> validator,
            IFileSystem fileSystem,
            IFileDataLocationTranslator fileDataLocationTranslator,
            IBackgroundWorkManager backgroundWorkManager,
            Func<IEnumerable<Guid>, ExecutionResultMaintenance> executionResultMaintenanceProvider)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory,
                   associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _fileSystem = fileSystem;
            // Both sub-repositories are fetched once here and reused on every delete.
            _fileReferenceRepository = repositoryFactory.GetModelRepository<FileReference>();
            _detailsRepository = repositoryFactory.GetModelRepository<ExecutionResultDetail>();
            _log = logManager.GetLogger(Facility.MSC, typeof(ExecutionResultRepository));
            _repositoryFactory = repositoryFactory;
            _fileDataLocationTranslator = fileDataLocationTranslator;
            _backgroundWorkManager = backgroundWorkManager;
            _executionResultMaintenanceProvider = executionResultMaintenanceProvider;
        }

        protected override IEnumerable<ExecutionResult> PostAddMany(IEnumerable<Guid> ids, IEnumerable<ExecutionResult> items, bool appendPrivileges, long privilegesFilter)
        {
            // The items are materialized so the status filter and the base call use the same list
            // instead of enumerating the source twice.
            var savedList = items.ToList();

            // One job is queued per successful result, so two successful results for the same task
            // queue two jobs.
            foreach (var result in savedList.Where(result => result.Status == TaskExecutionStatus.FinishedSuccess))
            {
                TriggerExecutionResultMaintenance(result.TaskID);
            }

            return base.PostAddMany(ids, savedList, appendPrivileges, privilegesFilter);
        }

        protected override IEnumerable<ExecutionResult> PostUpdateMany(IEnumerable<ExecutionResult> items)
        {
            var savedList = items.ToList();

            // Same rule as on add: only results whose status is FinishedSuccess trigger
            // maintenance.
            foreach (var result in savedList.Where(result => result.Status == TaskExecutionStatus.FinishedSuccess))
            {
                TriggerExecutionResultMaintenance(result.TaskID);
            }

            return base.PostUpdateMany(savedList);
        }

        protected override ExecutionResult SetVirtualProperties(ExecutionResult item)
        {
            try
            {
                // An empty or whitespace location marks the log unavailable without touching the
                // disk.
                if (string.IsNullOrWhiteSpace(item.ScriptLogLocation))
                {
                    item.ScriptLogAvailable = false;

                    return item;
                }

                // The stored location is translated to a disk path, and availability reflects
                // whether that file exists right now.
                item.ScriptLogAvailable =
                        _fileSystem.FileExists(_fileDataLocationTranslator.GetScriptLogLocationOnDisk(item.ScriptLogLocation));
            }
            catch (EntityNotFoundException)
            {
                // An EntityNotFoundException while translating or checking is treated as an
                // unavailable log.
                item.ScriptLogAvailable = false;
            }
            catch (Exception ex)
            {
                // Any other exception is logged at debug level and also yields false, so this
                // check never makes a read fail.
                _log.Debug(((FormattableString)$"Exception thrown when checking scriptlog availability for ExecutionResult: {item.ID}. ScriptlogAvailability set to false").AsInvariant(), ex);
                item.ScriptLogAvailable = false;
            }

            return item;
        }

        /// <summary>
        /// Runs in this order inside one transaction: delete the details of all results, delete
        /// their file references, queue the file deletions, then delete the results themselves via
        /// the base call.
        /// </summary>
        protected override void ExecuteDeleteMany(IEnumerable<ExecutionResult> items)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                var details = items.ToList().SelectMany(x => x.Details);
                _detailsRepository.DeleteMany(details);

                // Results with an empty FileReferenceID have no file. If none of the results has
                // one, no file reference query or file request is made.
                var fileIds = items.Where(x => x.FileReferenceID != Guid.Empty).Select(x => x.FileReferenceID).ToList();

                if (fileIds.Any())
                {
                    var fileReferences = _fileReferenceRepository.GetAll(x => fileIds.Contains(x.ID), false);
                    _fileReferenceRepository.DeleteMany(fileReferences);

                    // Each file path is built from the reference's Location by the same translator
                    // used for script logs. The requests are queued on the transaction utility
                    // rather than executed here.
                    TransactionUtility.QueueFileSystemRequests(fileReferences.Select(f =>
                        FileSystemRequest.DeleteRequest(_fileDataLocationTranslator.GetScriptLogLocationOnDisk(f.Location),
                                                        FileSystemRequest.TargetTypeEnum.File, f, UserContext)));
                }

                base.ExecuteDeleteMany(items);
            });
        }

        protected override ExecutionResult ExecuteGet(Guid id, bool appendPrivileges, long privilegesFilter)
        {
            ExecutionResult executionResult;

            // Only the base get runs elevated. Access to this particular result is decided
            // afterwards by VerifyTaskSecurity.
            using (Privileges.ElevatePrivileges())
            {
                executionResult = base.ExecuteGet(id, appendPrivileges, privilegesFilter);
            }

            // If verification fails, the SecurityException propagates and the caller receives no
            // result.
            VerifyTaskSecurity(executionResult);

            return executionResult;
        }

        /// <summary>
        /// Wraps the single task ID in a list, builds the maintenance job and runs it at Background
        /// priority.
        /// </summary>
        private void TriggerExecutionResultMaintenance(Guid taskId)
        {
            var executionResultMaintenance =
                    _executionResultMaintenanceProvider.Invoke(new List<Guid>() { taskId });

            _backgroundWorkManager.Run(executionResultMaintenance, BackgroundWorkPriority.Background);
        }

        /// <summary>
        /// Tries three checks in order and stops at the first success: the operationals, then the
        /// task ID across the three task types, then the security filter.
        /// </summary>
        private void VerifyTaskSecurity(ExecutionResult executionResult)
        {
            // A successful operational check skips the task-ID lookups entirely.
            if (VerifiedViaOperational(executionResult)) return;
            if (VerifiedViaTaskId(executionResult.TaskID)) return;

            // If execution result is verified by any authorization rule - execution result is verified.
            if (SecurityFilter.Filter(new List<ExecutionResult> { executionResult }).Any()) return;

            throw new SecurityException(() => "Unable to verify security for ExecutionResult with ID: " + executionResult.ID + " No task found.");
        }

        /// <summary>
        /// For each non-empty operational collection, looks up the task ID in the matching task
        /// repository. Later checks overwrite earlier ones: a result with both reload and user sync
        /// operationals is decided by the user sync lookup alone. Any exception gives false.
        /// </summary>
        private bool VerifiedViaOperational(ExecutionResult executionResult)
        {
            var hasPermission = false;
            try
            {
                if (executionResult.ReloadTaskOperationals != null && executionResult.ReloadTaskOperationals.Count > 0)
                    hasPermission = _repositoryFactory.GetModelRepository<ReloadTask>().GetAll(x => x.ID == executionResult.TaskID, false)
                                                      .Any();
                if (executionResult.ExternalProgramTaskOperationals != null && executionResult.ExternalProgramTaskOperationals.Count > 0)
                    hasPermission = _repositoryFactory.GetModelRepository<ExternalProgramTask>().GetAll(x => x.ID == executionResult.TaskID, false)
                                                      .Any();
                if (executionResult.UserSyncTaskOperationals != null && executionResult.UserSyncTaskOperationals.Count > 0)
                    hasPermission = _repositoryFactory.GetModelRepository<UserSyncTask>().GetAll(x => x.ID == executionResult.TaskID, false)
                                                      .Any();
            }
            catch (Exception)
            {
                hasPermission = false;
            }

            return hasPermission;
        }

        /// <summary>
        /// Ignores the operationals and tries every task type. A result whose task exists in none
        /// of the three repositories costs three queries before returning false.
        /// </summary>
        private bool VerifiedViaTaskId(Guid taskId)
        {
            // Return directly when a verification succeeds. Otherwise continue with next verification.

            if (_repositoryFactory.GetModelRepository<ReloadTask>().GetAll(x => x.ID == taskId, false).Any())
                return true;
            if (_repositoryFactory.GetModelRepository<UserSyncTask>().GetAll(x => x.ID == taskId, false).Any())
                return true;
            if (_repositoryFactory.GetModelRepository<ExternalProgramTask>().GetAll(x => x.ID == taskId, false).Any())
                return true;

            return false;
        }
    }
}
