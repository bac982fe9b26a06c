/*
 * Declares analyzer-time access handling: reuse for a user id with a promiseOnly flag, or create
 * with a TimeSpan duration and a LicenseAnalyzerTimeAccessType.
 */
using System;
using Repository.Core.Resource.Support;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.AccessTypes
{
    public interface IAnalyzerTimeAccessTypeHandler
    {
        AccessTypeResultWrapper TryUseExistingAccessForUser(AccessTypeRequest item, Guid userId, bool promiseOnly);

        AccessTypeResultWrapper TryCreateAndUseAccess(AccessTypeRequest item, Guid userId, TimeSpan duration, LicenseAnalyzerTimeAccessType accessType);
    }
}
