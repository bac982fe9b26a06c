/*
 * Declares four operations on analyzer access for an AccessTypeRequest: reuse by user id or by a
 * given LicenseAnalyzerAccessType (each taking isLefLicense), create-and-use for a User, and
 * AddUsage with last-used time and session count.
 */
using System;
using Repository.Core.Resource.Support;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.AccessTypes
{
    public interface IAnalyzerAccessTypeHandler
    {
        AccessTypeResultWrapper TryUseExistingAccessForUser(AccessTypeRequest request, Guid userId, bool isLefLicense);

        AccessTypeResultWrapper TryUseExistingAccess(LicenseAnalyzerAccessType accessType, AccessTypeRequest request, bool isLefLicense);

        AccessTypeResultWrapper TryCreateAndUseAccess(AccessTypeRequest request, User user);

        bool AddUsage(LicenseAnalyzerAccessType accessType, DateTime lastUsed, AccessTypeRequest request, int sessionCount);
    }
}
