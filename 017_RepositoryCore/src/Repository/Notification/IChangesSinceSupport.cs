/*
 * Finds changes since a point in time for the given types through a repository factory, with
 * optional per-type filter strings and a legacyChanges flag, and starts change monitoring.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Repository.Core.Util;

namespace Repository.Core.Repository.Notification
{
    public interface IChangesSinceSupport
    {
        IEnumerable<ChangesSinceOutput> FindChangesSince(IRepositoryFactoryFacade repositoryFactory,
            DateTime since, Type[] types, bool legacyChanges, Dictionary<Type,string> filterDictionary);

        void StartMonitoringChanges();
    }
}
