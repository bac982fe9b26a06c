/*
 * Starts a reload of an app by reusing or creating a dedicated, manually triggered reload task.
 * ReloadAppAsync looks the task up by app ID. Then, inside one transaction, it creates, audit-logs
 * and stores the task if none exists, and checks access to it. The task is started asynchronously
 * only after the transaction call returns, using the ID settled inside it.
 */
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Resource;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System.Globalization;


namespace Repository.Core.Managers
{
    public class AppReloadManager : IAppReloadManager
    {
        private readonly IModelRepository<ReloadTask> _reloadTaskRepository;
        private readonly ITaskResourceSupport _taskResourceSupport;
        private readonly ITaskResource _taskResource;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IUserContext _userContext;
        private readonly IQSLogManager _logManager;
        private readonly ILogMaster _logMaster;

        public AppReloadManager(IModelRepository<ReloadTask> reloadTaskRepository, ITaskResourceSupport taskResourceSupport, ITaskResource taskResource, ITransactionUtility transactionUtility, IUserContext userContext, IQSLogManager logManager, ILogMaster logMaster)
        {
            _reloadTaskRepository = reloadTaskRepository;
            _taskResourceSupport = taskResourceSupport;
            _taskResource = taskResource;
            _transactionUtility = transactionUtility;
            _userContext = userContext;
            _logManager = logManager;
            _logMaster = logMaster;
        }

        // Called in the context of a reload task, check if a task already exists for reload of this app, if not create one and then trigger the task
        public void ReloadAppAsync(App app)
        {
            // Find a reload task for this specific app
            ReloadTask reloadTask =
                _reloadTaskRepository.GetOrDefault(t => t.IsManuallyTriggered && t.App != null && t.App.ID == app.ID);

            // Wrap in a transaction 
            _transactionUtility.RunInTransaction(() =>
            {
                // Create a task if none was found
                if (reloadTask == null)
                {
                    // The new task is marked manually triggered and linked to the app, so the
                    // lookup above finds it on later calls for the same app.
                    reloadTask = new ReloadTask
                    {
                        Name = "Manually triggered reload of " + app.Name,
                        App = app,
                        Enabled = true,
                        TaskType = TaskTypeEnum.Reload,
                        IsManuallyTriggered = true
                    };

                    // The audit entry is written only when a real user is in context; without one,
                    // the task is still created but not logged.
                    if (_userContext != null && _userContext.CurrentRealUser() != null)
                    {
                        _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, app.ID.ToString(), app.Name,
                            "/qrs/reloadtask", UseCase.ReloadApp, 0, "Success",
                            string.Format(CultureInfo.InvariantCulture, "Task with name '{0}' manually triggered reload of app id '{1}' app name '{2}' by user '{3}'",
                                reloadTask.Name, app.ID, app.Name, _userContext.CurrentRealUser().UserName()));
                    }
                    
                    // Identify runs before Add. The access check and the start call read
                    // reloadTask.ID after this point.
                    _reloadTaskRepository.Identify(reloadTask);
                    _reloadTaskRepository.Add(reloadTask);
                }
                // Runs for both a found task and a newly created one, inside the transaction and
                // before the start call.
                _taskResourceSupport.CheckAccess(reloadTask.ID);
            });

            // This call sits outside the transaction and runs after RunInTransaction has returned.
            _taskResource.StartAsync(reloadTask.ID);
        }
    }
}
