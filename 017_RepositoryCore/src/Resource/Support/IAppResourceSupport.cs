/*
 * An assembly-internal helper that lists apps matching a LINQ expression and updates the
 * availability status of the apps passed in.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    internal interface IAppResourceSupport
    {
        IEnumerable<App> GetAppList(Expression expression, bool appendAllPrivileges = false);

        IEnumerable<App> UpdateAvailabilityStatus(bool setAsAvailable = false, params App[] appList);
    }
}
