/*
 * Declares a cache of default apps with an initialize step, a list query, an id check and Dispose.
 */
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Seeding.Support
{
    public interface IDefaultAppsCache
    {
        void Initialize();
        IList<App> GetDefaultApps();
        bool IsDefaultApp(Guid id);
        void Dispose();
    }
}
