/*
 * Starts and stops scheduler tasks for a user context. StartTask returns a Guid, while
 * StartTaskAsync returns nothing.
 */
using Repository.Core.Security.UserManagement;
using System;

namespace Repository.Core.Communication
{
    public interface ISchedulerClient
    {
        void StartTaskAsync(Guid taskId, string userInfo, IUserContext userContext);
        Guid StartTask(Guid taskId, string userInfo, IUserContext userContext);
        void StopTask(Guid taskId, string userInfo, IUserContext userContext);
    }
}
