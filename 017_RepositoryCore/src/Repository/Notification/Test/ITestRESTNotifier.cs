using Repository.Domain.Model;
using System;

namespace Repository.Core.Repository.Notification.Test
{
    /// <summary>
    /// Provides an interface for the TestRESTNotifier class.
    /// </summary>
    public interface ITestRESTNotifier
    {
        /// <summary>
        /// Registers a RESTNotifier for test notification purposes
        /// </summary>
        /// <param name="settings">The test notification settings</param>
        /// <returns>The notification handle</returns>
        Guid Register(TestNotificationSettings settings);

        /// <summary>
        /// Un-registers a RESTNotifier for test notification purposes
        /// </summary>
        /// <param name="handle">The notification handle</param>
        void Unregister(Guid handle);
    }
}
