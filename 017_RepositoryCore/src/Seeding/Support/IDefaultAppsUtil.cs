/*
 * Declares one query that returns the default apps as a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding.Support
{
    public interface IDefaultAppsUtil
    {
        IEnumerable<App> GetDefaultApps();
    }
}
