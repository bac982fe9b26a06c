/*
 * Declares the same four access type operations, with identical signatures, as
 * ILefRequestAccessTypeResourceSupport and also extends IRequestAccessTypeResourceSupport, yet the
 * two remain distinct types that are implemented and resolved separately.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Extensions;
using Repository.Core.Licensing;
using Repository.Core.Licensing.AccessTypes;
using Repository.Core.Licensing.LicenseServer;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface ILicenseServiceRequestAccessTypeResourceSupport : IRequestAccessTypeResourceSupport
    {
        AccessTypeResult RequestAccessTypePromiseNonNamed(ILicenseContainer license, AccessTypeRequest item, User currentUser);
        AccessTypeResult RequestAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser);
        /// <summary>
        /// As in the other contract, this is the one operation that also receives a
        /// SenseClientType.
        /// </summary>
        AccessTypeResult RequestUserAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser, SenseClientType clientType);
        AccessTypeResult RequestLoginAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser);
    }
}
