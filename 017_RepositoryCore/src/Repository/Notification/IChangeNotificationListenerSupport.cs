/*
 * Helpers that resolve an entity type from its name, check a property name against that type,
 * parse a filter string into an Expression, and read an entity ID or related app ID from a filter.
 */
using System;
using System.Linq.Expressions;

namespace Repository.Core.Repository.Notification
{
    public interface IChangeNotificationListenerSupport
    {
        Type GetEntityType(string typeName);
        void ValidateEntityType(string typeName, out Type entityType);
        void ValidatePropertyName(Type entityType, string propertyName);
        Expression GetFilterExpression(Type entityType, string filter);
        Guid GetEntityIdFromFilter(string filter);
        Guid GetRelatedAppIdFromFilter(Type entityType, string filter);
    }
}
