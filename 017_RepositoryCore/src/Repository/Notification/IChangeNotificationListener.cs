/*
 * Contract for one change-notification subscription: its ID and handle, the watched type name,
 * change type, property and filter, values taken from the filter, and the callback that receives a
 * batch of ExternalChangeInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Notification
{
    public interface IChangeNotificationListener : IEquatable<IChangeNotificationListener>
    {
        string TypeName { get; }
        Guid Id { get; }
        Expression FilterExpression { get; }
        Guid Handle { get; }
        ChangeType ChangeType { get; }
        string PropertyName { get; }
        Guid IdFromFilter { get; }
        Guid RelatedAppIdFromFilter { get; }
        string RegistrationDoneMessage { get; }

        void OnChangeNotification(List<ExternalChangeInfo> changes);
        bool RegistrationValidation();
        /// <summary>
        /// Returns the filter as a predicate over T, so entities can be tested in memory.
        /// </summary>
        Func<T, bool> GetCompiledFilter<T>();
    }
}
