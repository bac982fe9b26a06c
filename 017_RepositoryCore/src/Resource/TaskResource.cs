/*
 * Starts and stops scheduler tasks on behalf of the current user. Each operation first checks the
 * caller's access to the task, resolved by ID or by name. It then writes an audit activity entry
 * by hand, since the REST logging attribute is set to manual logging. Finally it hands the task
 * ID, the user info and the user context to the scheduler client. The synchronous starts return
 * the Guid the scheduler client gives back. The batch methods simply loop over the single-task
 * methods.
 */
using System;
using System.Linq.Expressions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Resource.Support;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Core.Security.UserManagement;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Communication;
using System.Globalization;

namespace Repository.Core.Resource
{
	internal class TaskResource : ITaskResource
	{
		private readonly ITaskResourceSupport _taskResourceSupport;
		private readonly IUserContext _userContext;
		private readonly IQSLogManager _logManager;
		private readonly ILogMaster _logMaster;
		private readonly ISchedulerClient _schedulerClient;

		public TaskResource(ITaskResourceSupport taskResourceSupport
			, IUserContext userContext
			, IQSLogManager logManager
			, ILogMaster logMaster
			, ISchedulerClient schedulerClient)
		{
			_taskResourceSupport = taskResourceSupport;
			_userContext = userContext;
			_logManager = logManager;
			_logMaster = logMaster;
			_schedulerClient = schedulerClient;
		}

		[RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Qrs)]
		public Guid Start(Guid id)
		{
			// Access is checked before the resource is loaded, so a caller without access never
			// reaches the audit entry or the scheduler.
			_taskResourceSupport.CheckAccess(id);

			// The resource must implement ITask. Any other type makes the cast throw
			// InvalidCastException.
			var task = (ITask)_taskResourceSupport.GetResource(id);
			// The audit entry, with code 0 and "Success", is written before the scheduler call, so
			// it is already recorded if StartTask then throws.
			_logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, id.ToString(), task.Name, "/qrs/{id}/start/synchronous", UseCase.StartTask, 0, "Success", string.Format(CultureInfo.InvariantCulture, "Task with id '{0}' and name '{1}' was started by user '{2}\\{3}'", id, task.Name, _userContext.CurrentUser().UserDirectory, _userContext.CurrentUser().UserId));
			// The Guid returned comes straight from the scheduler client.
			return _schedulerClient.StartTask(id, _taskResourceSupport.GetUserInfo(), _userContext);
		}

		[RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Qrs)]
		public void StartAsync(Guid id)
		{
			_taskResourceSupport.CheckAccess(id);
			// Here the scheduler is called before the task is loaded and audited, the reverse of
			// the order used in Start.
			_schedulerClient.StartTaskAsync(id, _taskResourceSupport.GetUserInfo(), _userContext);

			var task = (ITask)_taskResourceSupport.GetResource(id);
			// Unlike the other methods, this message takes the directory from
			// _userContext.UserDirectory rather than from CurrentUser().
			_logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, id.ToString(), task.Name, "/qrs/{id}/start", UseCase.StartTask, 0, "Success", string.Format(CultureInfo.InvariantCulture, "Task with id '{0}' and name '{1}' was asynchronously started by user '{2}\\{3}'", id, task.Name, _userContext.UserDirectory, _userContext.CurrentUser().UserId));
		}

		[RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Qrs)]
		public Guid StartByName(string name)
		{
			// The name is resolved to an ID first, so the access check and the scheduler both work
			// on the ID.
			var taskID = _taskResourceSupport.GetTaskIdByName(name);
			_taskResourceSupport.CheckAccess(taskID);

			// The audit entry records the name as given by the caller. No task resource is loaded
			// here.
			_logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, taskID.ToString(), name, "/qrs/start/synchronous?name={name}", UseCase.StartTask, 0, "Success", string.Format(CultureInfo.InvariantCulture, "Task with id '{0}' and name '{1}' was started by user '{2}\\{3}'", taskID, name, _userContext.CurrentUser().UserDirectory, _userContext.CurrentUser().UserId));
			return _schedulerClient.StartTask(taskID, _taskResourceSupport.GetUserInfo(), _userContext);
		}

		[RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Qrs)]
		public void StartByNameAsync(string name)
		{
			var taskID = _taskResourceSupport.GetTaskIdByName(name);
			_taskResourceSupport.CheckAccess(taskID);
			_logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, taskID.ToString(), name, "qrs//start?name={name}", UseCase.StartTask, 0, "Success", string.Format(CultureInfo.InvariantCulture, "Task with id '{0}' and name '{1}' was started asynchronously by user '{2}\\{3}'", taskID, name, _userContext.CurrentUser().UserDirectory, _userContext.CurrentUser().UserId));
			_schedulerClient.StartTaskAsync(taskID, _taskResourceSupport.GetUserInfo(), _userContext);
		}

		[RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Qrs)]
		public void StartMany(Guid[] taskIDs)
		{
			// Tasks start one at a time through StartAsync, with its own access check and audit
			// entry for each. An empty array does nothing. If one ID throws, the IDs after it are
			// not started.
			foreach (var taskID in taskIDs)
			{
				StartAsync(taskID);
			}
		}

		[RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Qrs)]
		public void Stop(Guid id)
		{
			_taskResourceSupport.CheckAccess(id);

			var task = (ITask)_taskResourceSupport.GetResource(id);
			// As with Start, the audit entry comes before the scheduler call.
			_logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, id.ToString(), task.Name, "/qrs/task/{id}/stop", UseCase.StopTask, 0, "Success", string.Format(CultureInfo.InvariantCulture, "Task with id '{0}' and name '{1}' was stopped by user '{2}\\{3}'", id, task.Name, _userContext.CurrentUser().UserDirectory, _userContext.CurrentUser().UserId));
			_schedulerClient.StopTask(id, _taskResourceSupport.GetUserInfo(), _userContext);
		}

		[RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Qrs)]
		public void StopMany(Guid[] taskIDs)
		{
			// Each ID goes through Stop with its own access check and audit entry. The loop ends
			// at the first exception, and an empty array does nothing.
			foreach (var taskID in taskIDs)
			{
				Stop(taskID);
			}
		}
	}
}
