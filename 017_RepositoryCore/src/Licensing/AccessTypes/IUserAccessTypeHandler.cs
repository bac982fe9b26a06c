/*
 * Declares user access handling in the same four-member shape as the professional and analyzer
 * handlers, but typed on LicenseUserAccessType, with no isLefLicense flag on either reuse method.
 */
using System;
using Repository.Core.Resource.Support;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.AccessTypes
{
    public interface IUserAccessTypeHandler
    {
        AccessTypeResultWrapper TryUseExistingAccessForUser(AccessTypeRequest request, Guid userId);

        AccessTypeResultWrapper TryUseExistingAccess(LicenseUserAccessType accessType, AccessTypeRequest request);

        AccessTypeResultWrapper TryCreateAndUseAccess(AccessTypeRequest request, User user);

        bool AddUsage(LicenseUserAccessType accessType, DateTime lastUsed, AccessTypeRequest request, int sessionCount);
    }
}
