/*
 * Declares login access handling in the same two-member shape as the analyzer-time handler, typed
 * on LicenseLoginAccessType instead.
 */
using System;
using Repository.Core.Resource.Support;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.AccessTypes
{
    public interface ILoginAccessTypeHandler
    {
        AccessTypeResultWrapper TryUseExistingAccessForUser(AccessTypeRequest item, Guid userId, bool promiseOnly);

        AccessTypeResultWrapper TryCreateAndUseAccess(AccessTypeRequest item, Guid userId, TimeSpan duration, LicenseLoginAccessType accessType);
    }
}
