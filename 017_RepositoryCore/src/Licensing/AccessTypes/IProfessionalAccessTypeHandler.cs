/*
 * Declares professional access handling with the same four members as the analyzer handler, typed
 * on LicenseProfessionalAccessType: reuse by user id or by given access type, create for a User,
 * and AddUsage.
 */
using System;
using Repository.Core.Resource.Support;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.AccessTypes
{
    public interface IProfessionalAccessTypeHandler
    {
        AccessTypeResultWrapper TryUseExistingAccessForUser(AccessTypeRequest request, Guid userId, bool isLefLicense);

        AccessTypeResultWrapper TryUseExistingAccess(LicenseProfessionalAccessType accessType, AccessTypeRequest request, bool isLefLicense);

        AccessTypeResultWrapper TryCreateAndUseAccess(AccessTypeRequest request, User user);

        bool AddUsage(LicenseProfessionalAccessType accessType, DateTime lastUsed, AccessTypeRequest request, int sessionCount);
    }
}
