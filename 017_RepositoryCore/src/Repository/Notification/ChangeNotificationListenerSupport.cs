/*
 * Validates and interprets the parts of a change notification listener registration: the entity
 * type name, the optional watched property name and the filter text. Type names are resolved
 * against ModelRegistry.ModelClasses, ignoring case. Property names are checked against a cached
 * set of data-member properties for each type. Filter text is turned into an Expression by the
 * injected builder and then checked by the notification validator. Bad input raises
 * ValidationFailedException with a localized message. Two helpers extract a single Guid from
 * filters of the simple form "property eq guid".
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Mime;
using System.Reflection;
using System.Runtime.Serialization;
using Garvovex.Sense.Common;
using Repository.Core.Expressions;
using Repository.Core.Exceptions;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Localization;

namespace Repository.Core.Repository.Notification
{
    public class ChangeNotificationListenerSupport : IChangeNotificationListenerSupport
    {
        /// <summary>
        /// This cache is static, so all instances share it, and it is filled once per entity type
        /// through GetOrAdd.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, HashSet<string>> _propertyNameDictionaryCache =
            new ConcurrentDictionary<Type, HashSet<string>>();
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly INotificationExpressionValidator _notificationExpressionValidator;


        public ChangeNotificationListenerSupport(IExpressionBuilder expressionBuilder, INotificationExpressionValidator notificationExpressionValidator)
        {
            _expressionBuilder = expressionBuilder;
            _notificationExpressionValidator = notificationExpressionValidator;
        }

        public Type GetEntityType(string typeName)
        {
            ValidateEntityType(typeName, out var type);

            return type;
        }

        public void ValidateEntityType(string typeName, out Type entityType)
        {
            // Matching uses the simple class Name and ignores case, so namespaces play no part.
            // The first registered model class that matches is chosen.
            entityType = ModelRegistry.ModelClasses.FirstOrDefault(entity => entity.Name.Equals(typeName, StringComparison.OrdinalIgnoreCase));
            
            if (entityType == null)
                throw new ValidationFailedException(new LocalizedResource(() => QRS.repository_core_repository_notification_ChangeNotifier_x_is_not_a_recognized_type, typeName));
        }

        public void ValidatePropertyName(Type entityType, string propertyName)
        {
            // A blank property name means no property restriction, so it is accepted without any
            // check.
            if (string.IsNullOrWhiteSpace(propertyName)) return;
            
            // The "!" negation prefix used by FilterByPropertyName is stripped, so the underlying
            // property name is what gets validated.
            if (propertyName.StartsWith("!", StringComparison.OrdinalIgnoreCase))
            {
                propertyName = propertyName.Substring(1);
            }

            var propNameSet = _propertyNameDictionaryCache.GetOrAdd(entityType, t =>
            {
                // A property qualifies only if it has DataMember and has neither Child nor
                // Reference. Child and reference navigation properties are therefore rejected as
                // watch targets.
                return new HashSet<string>(
                    t.GetProperties().Where(p =>
                            Attribute.IsDefined(p, typeof(DataMemberAttribute)) && !Attribute.IsDefined(p, typeof(ChildAttribute)) && !Attribute.IsDefined(p, typeof(ReferenceAttribute)))
                        .Select(x => x.Name));
                
            });

            // The set uses the default comparer, so passing OrdinalIgnoreCase here means the
            // membership test scans the set rather than using a hash lookup.
            if (!propNameSet.Contains(propertyName, StringComparer.OrdinalIgnoreCase))
                throw new ValidationFailedException(new LocalizedResource(() => QRS.repository_core_repository_notification_ChangeNotificationListenerFactory_invalid_property_name, entityType.ToString()));
        }

        public Expression GetFilterExpression(Type entityType, string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
                return null;

            var filterExpression = _expressionBuilder.FromFilter(entityType, filter, CaseComparator.Lower);

            // A null expression from the builder is not an error. It is returned as null, and the
            // listener then has no expression filter.
            if (filterExpression != null && !_notificationExpressionValidator.IsValidExpression(filterExpression))
                throw new ValidationFailedException(new LocalizedResource(() => QRS.repository_core_repository_notification_ChangeNotificationListenerFactory_invalid_filter_expression, filter));
            return filterExpression;
        }

        public Guid GetEntityIdFromFilter(string filter)
        {
            return GetIdFromFilter(filter, "ID");
        }

        public Guid GetRelatedAppIdFromFilter(Type entityType, string filter)
        {
            // Only IAppComponent entities carry App.ID. Any other type gets Guid.Empty, which
            // FilterByRelatedAppId treats as no restriction.
            return typeof(IAppComponent).IsAssignableFrom(entityType) ? GetIdFromFilter(filter, "App.ID") : Guid.Empty;
        }

        private static Guid GetIdFromFilter(string filter, string propertyName)
        {
            // The filter is split on spaces into exactly three tokens: property, operator and
            // value. For example, "ID eq <guid>" passes, while "ID eq <guid> and Name eq x" has
            // more than three tokens and yields Guid.Empty.
            var tokens = filter?.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
            if (tokens?.Length != 3) return Guid.Empty;
            // The operator must equal the enum name of ComparisonOperator.Eq, ignoring case. Any
            // other comparison gives Guid.Empty.
            if (!tokens[1].Equals(ComparisonOperator.Eq.ToString(), StringComparison.OrdinalIgnoreCase)) return Guid.Empty;
            if (!tokens[0].Equals(propertyName, StringComparison.OrdinalIgnoreCase)) return Guid.Empty;
            if (!Guid.TryParse(tokens[2], out var id)) return Guid.Empty;
            return id;
        }

    }
}
