/*
 * Turns either a stored file or a reload execution's script log into a download id for a reload
 * task. Both methods load the source entity first and the reload task second, replacing each
 * repository not-found error with a localized message. They then pass the task, the file location
 * and the current user context to the script log provider's CopyFile and return its Guid. The
 * download resource in this document passes a Guid of that kind to the same provider to get back a
 * file path.
 */
using System;

using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;

using Repository.Core.Exceptions;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Localization;
using Repository.Core.Repository;

namespace Repository.Core.Resource
{
    public class ReloadTaskScriptLogResource : IReloadTaskScriptLogResource
    {
        private readonly IUserContext _userContext;
        private readonly IReloadTaskRepository _reloadTaskRepository;
        private readonly IReloadTaskScriptLogProvider _reloadTaskScriptLogProvider;
        private readonly IRepositoryFactoryFacade _repositoryFactory;

        public ReloadTaskScriptLogResource(IUserContext userContext, IReloadTaskRepository reloadtaskRepository, IReloadTaskScriptLogProvider reloadTaskScriptLogProvider, IRepositoryFactoryFacade repositoryFactory)
        {
            _userContext = userContext;
            _reloadTaskRepository = reloadtaskRepository;
            _reloadTaskScriptLogProvider = reloadTaskScriptLogProvider;
            _repositoryFactory = repositoryFactory;
        }

        public Guid CopyFile(Guid reloadTaskId, Guid fileReferenceId)
        {
            FileReference fileReference;
            // The file reference is looked up first, so when both ids are unknown the caller gets
            // the file-not-found message.
            try
            {
                fileReference = _repositoryFactory.GetModelRepository<FileReference>().Get(fileReferenceId);
            }
            catch (EntityNotFoundException)
            {
                throw new EntityNotFoundException(() => QRS.repository_core_repository_file_not_found);
            }

            ReloadTask reloadTask;
            try
            {
                reloadTask = _reloadTaskRepository.Get(reloadTaskId);
            }
            catch (EntityNotFoundException)
            {
                throw new EntityNotFoundException(() => QRS.repository_core_repository_reload_task_not_found);
            }

            // Only the reference's Location is passed on; the provider does the copy for this task
            // and user.
            return _reloadTaskScriptLogProvider.CopyFile(reloadTask, fileReference.Location, _userContext);
        }

        public Guid GetScriptLogDownloadId(Guid reloadTaskId, Guid executionResultId)
        {
            ExecutionResult executionResult;
            try
            {
                executionResult = _repositoryFactory.GetModelRepository<ExecutionResult>().Get(executionResultId);
            }
            catch (EntityNotFoundException)
            {
                throw new EntityNotFoundException(() => QRS.repository_core_repository_file_not_found);
            }

            ReloadTask reloadTask;
            try
            {
                reloadTask = _reloadTaskRepository.Get(reloadTaskId);
            }
            catch (EntityNotFoundException)
            {
                throw new EntityNotFoundException(() => QRS.repository_core_repository_reload_task_not_found);
            }

            // The script log path recorded on the execution result is used here in place of a
            // FileReference location; the copy and the returned id work as in CopyFile.
            return _reloadTaskScriptLogProvider.CopyFile(reloadTask, executionResult.ScriptLogLocation, _userContext);
        }
    }
}
