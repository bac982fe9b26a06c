/*
 * Declares four access type operations on top of IRequestAccessTypeResourceSupport; each receives
 * a license container, the request and the current user, and returns an AccessTypeResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Repository.Core.Licensing;
using Repository.Core.Licensing.AccessTypes;
using Repository.Core.Logging;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Seeding.Support;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using static Repository.Core.Licensing.LicenseConstants;

namespace Repository.Core.Resource.Support
{
    public interface ILefRequestAccessTypeResourceSupport : IRequestAccessTypeResourceSupport
    {
        /// <summary>
        /// The contract fixes only this operation's inputs and result type; how a promise is
        /// handled lies with the implementation.
        /// </summary>
        AccessTypeResult RequestAccessTypePromiseNonNamed(ILicenseContainer license, AccessTypeRequest item, User currentUser);
        AccessTypeResult RequestAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser);
        /// <summary>
        /// The only member here that also takes a SenseClientType, so an implementation can answer
        /// differently per client kind.
        /// </summary>
        AccessTypeResult RequestUserAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser, SenseClientType clientType);
        AccessTypeResult RequestLoginAccessType(ILicenseContainer license, AccessTypeRequest item, User currentUser);
    }
}
