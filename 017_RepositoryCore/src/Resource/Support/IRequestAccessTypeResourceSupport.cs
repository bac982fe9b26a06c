/*
 * Handles access type requests against a license container for the current user in four variants.
 * These are a non-named promise, a general request, a user access request that also takes the
 * client type, and a login access request, and each returns an AccessTypeResult.
 */
using Repository.Core.Licensing;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface IRequestAccessTypeResourceSupport
    {
        AccessTypeResult RequestAccessTypePromiseNonNamed(ILicenseContainer license,
          AccessTypeRequest item,
            User currentUser);

        AccessTypeResult RequestAccessType(ILicenseContainer license, AccessTypeRequest item,
            User currentUser);

        AccessTypeResult RequestUserAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser, SenseClientType clientType);

        AccessTypeResult RequestLoginAccessType(ILicenseContainer license, AccessTypeRequest item,
            User currentUser);
    }
}
