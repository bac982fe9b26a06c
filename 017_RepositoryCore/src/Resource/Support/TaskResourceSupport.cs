using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Localization;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace Repository.Core.Resource.Support
{
    /// <summary>
    /// Class with methods for doing specific kind of tasks needed to be done when using the task resource endpoint.
    /// </summary>
    internal class TaskResourceSupport : ITaskResourceSupport
    {
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly IUserContext _userContext;
        private readonly IDynamicModelRepository _dynamicRepository;

        public TaskResourceSupport(ISecurityRuleEngine securityRuleEngine, IUserContext userContext, IDynamicModelRepository dynamicRepository)
        {
            _securityRuleEngine = securityRuleEngine;
            _userContext = userContext;
            _dynamicRepository = dynamicRepository;
        }

        /// <summary>
        /// Gets the ID of the task with the specified name
        /// </summary>
        /// <returns>The Guid ID</returns>
        /// <exception cref="ResourceException">Is being thrown if the task can't be found or if there are multiple results</exception>
        public Guid GetTaskIdByName(string name)
        {
            // The name match is exact and case-sensitive in the expression, so zero or several
            // matches both throw ResourceException.
            var repositoryObjects = GetAllTasks(task => task.Name.Equals(name));
            if (repositoryObjects.Count < 1) throw new ResourceException(() => QRS.repository_core_resource_task_taskname_not_found, name);
            if (repositoryObjects.Count > 1) throw new ResourceException(() => QRS.repository_core_resource_task_multiple_tasknames_found, name);
            var task = repositoryObjects[0];
            return task.ID;
        }

        /// <summary>
        /// Gets a repository object by ID and throws an exception unless one resource is found
        /// </summary>
        /// <returns>The repository object</returns>
        /// <exception cref="ResourceException">Is being thrown if the task can't be found or if there are multiple results</exception>
        public IRepositoryObject GetResource(Guid id)
        {
            var repositoryObjects = GetAllTasks(task => task.ID == id);
            if (repositoryObjects.Count < 1) throw new ResourceException(() => QRS.repository_core_resource_task_task_not_found, id);
            if (repositoryObjects.Count > 1) throw new ResourceException(() => QRS.repository_core_resource_task_multiple_taskids_found, id);
            return repositoryObjects[0];
        }

        /// <summary>
        /// Runs the same filter once for each concrete type registered under ITask and merges the
        /// results, so a name or ID that exists under two task types gives more than one result.
        /// </summary>
        private List<ITask> GetAllTasks(System.Linq.Expressions.Expression<Func<ITask, bool>> expression)
        {
            var repositoryObjects = ModelRegistry.LookUpBaseObjectRelations(typeof(ITask)).SelectMany(taskType =>
            {
                // The filter is written against ITask, so its body is rebuilt as a lambda over
                // each concrete task type before it reaches the repository.
                var lambda = ExpressionBuilder.ToLambda(taskType, expression.Body);
                return _dynamicRepository.GetAllGeneric<ITask>(taskType, lambda);
            });

            return repositoryObjects.ToList();
        }

        public string GetUserInfo()
        {
            // Formatted as "directory;userId" with the invariant culture, so the result does not
            // depend on the server's locale.
            return string.Format(CultureInfo.InvariantCulture, "{0};{1}", _userContext.UserDirectory, _userContext.UserId);
        }

        /// <summary>
        /// Checks the access of the current user on the resource the task refers to
        /// </summary>
        /// <param name="id">The taskid</param>
        /// <exception cref="SecurityException">Is being thrown if the user do not have access for the Task</exception>
        /// <exception cref="NotSupportedException">Is being thrown if the resource or one of its reference do not have support in this method</exception>
        public void CheckAccess(Guid id)
        {
            var resource         = GetResource(id);
            var task = (ITask)resource;
            var taskType = task.TaskType;

            switch (taskType)
            {
                case TaskTypeEnum.Reload:
                    resource = ((ReloadTask)resource).App;
                    break;

                case TaskTypeEnum.ExternalProgram:
                    break;

                case TaskTypeEnum.UserSync:
                    resource = ((UserSyncTask)resource).UserDirectory;
                    break;

                default:
                    throw new NotSupportedException("TaskType " + taskType + " isn't supported");
            }

            // A missing app or user directory is refused the same way as failed read access, so
            // the caller cannot tell them apart.
            if (resource == null ||
                !_securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(), _userContext.Environment(), resource, SecurityActions.Read))
                throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
        }
    }
}
