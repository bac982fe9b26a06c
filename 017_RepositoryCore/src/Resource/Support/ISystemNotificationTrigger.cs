/*
 * Queues system notifications together with any number of variables passed as params.
 */
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Resource.Support
{
    public interface ISystemNotificationTrigger
    {
        void Enqueue(IEnumerable<SystemNotification> systemNotifications, params SystemNotificationTrigger.Variable[] variables);
    }
}
