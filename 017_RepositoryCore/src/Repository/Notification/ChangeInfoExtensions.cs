/*
 * Narrows a sequence of ChangeInfo records to those one change notification listener should
 * receive. Each extension reads one criterion from the listener: entity ID, related app ID, change
 * type, changed property name or compiled filter. When that criterion is unset (Guid.Empty,
 * Undefined, a blank name or a null filter), the input passes through unchanged, so the calls can
 * be chained in any order. The first four are lazy LINQ filters, while FilterByFilter queries the
 * repository and returns a materialized array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Expressions;
using Repository.Core.Exceptions;
using Repository.Core.Security;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Repository.Notification
{
    public static class ChangeInfoExtensions
    {
        /// <summary>
        /// Listener.Id wins over IdFromFilter, and all changes pass only when both are Guid.Empty.
        /// For example, with Id empty and IdFromFilter set to X, only changes whose EntityID is X
        /// remain.
        /// </summary>
        public static IEnumerable<ChangeInfo> FilterById(this IEnumerable<ChangeInfo> changeInfos, IChangeNotificationListener listener)
        {
            // Use listener ID, if any, otherwise the ID from the filter
            return listener.Id != Guid.Empty
                ? changeInfos.Where(info => info.EntityID == listener.Id)
                : listener.IdFromFilter != Guid.Empty
                    ? changeInfos.Where(info => info.EntityID == listener.IdFromFilter)
                    : changeInfos;
        }

        public static IEnumerable<ChangeInfo> FilterByRelatedAppId(this IEnumerable<ChangeInfo> changeInfos, IChangeNotificationListener listener)
        {
            // The app ID is read from each change's entity property values under the
            // AppComponent_AppId name and compared with the listener's value.
            return listener.RelatedAppIdFromFilter != Guid.Empty
                       ? changeInfos.Where(info => info.GetEntityPropertyValue<Guid>(ChangeInfo.PropertyNames.AppComponent_AppId) == listener.RelatedAppIdFromFilter)
                       : changeInfos;
        }

        public static IEnumerable<ChangeInfo> FilterByChangeType(this IEnumerable<ChangeInfo> changeInfos, IChangeNotificationListener listener)
        {
            return listener.ChangeType != ChangeType.Undefined
                       ? changeInfos.Where(info => info.ChangeType == listener.ChangeType)
                       : changeInfos;
        }

        public static IEnumerable<ChangeInfo> FilterByPropertyName(this IEnumerable<ChangeInfo> changeInfos, IChangeNotificationListener listener)
        {
            if (string.IsNullOrWhiteSpace(listener.PropertyName))
                return changeInfos;

            // A leading "!" inverts the test. "!Name" keeps changes where some property other than
            // Name changed, with the "!" stripped before the call, while a plain "Name" keeps
            // changes where Name itself changed.
            return !listener.PropertyName.StartsWith("!", StringComparison.OrdinalIgnoreCase)
                       ? changeInfos.Where(info => info.PropertyChanged(listener.PropertyName))
                       : changeInfos.Where(info => info.PropertyOtherThanChanged(listener.PropertyName.Substring(1)));
        }

        /// <summary>
        /// Deleted entities can no longer be loaded to test against the filter, so every Delete
        /// change is kept and appended after the non-delete changes that match. The output order
        /// can therefore differ from the input.
        /// </summary>
        public static IList<ChangeInfo> FilterByFilter<T>(this IList<ChangeInfo> changeInfos, IChangeNotificationListener listener, ISecurityWorkScope workScope)  where T : class, IValidatable<T>, IRepositoryObject
        {
            if (!changeInfos.Any())
                return changeInfos;

            var filter = listener.GetCompiledFilter<T>();

            if (filter == null)
                return changeInfos;

            var deletedEntityInfos = changeInfos.Where(info => info.ChangeType == ChangeType.Delete);

            var changedEntitiesIDs = changeInfos.Where(info => info.ChangeType != ChangeType.Delete).Select(info => info.EntityID).ToList();

            // Only entities whose IDs appear in non-delete changes are fetched. The compiled
            // filter then runs in memory, and the IDs that match go into a hash set for lookup.
            var filteredEntityIDs = workScope.WorkDisabled( // We have to disable/bypass security in order to get the complete set of entities matching the filter.
                (IModelRepository<T> repository) =>
                    new HashSet<Guid>(
                        repository.GetAll(
                                entity => changedEntitiesIDs.Contains(entity.ID))
                            .Where(filter)
                            .Select(entity => entity.ID)));

            return changeInfos.Where(info => filteredEntityIDs.Contains(info.EntityID)).Concat(deletedEntityInfos).ToArray();
        }
    }
}
