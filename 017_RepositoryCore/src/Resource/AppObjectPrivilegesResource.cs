/*
 * Returns the privileges the current user holds on an app object, delegating the lookup to the
 * support service. Before delegating, it stores the object ID and a success message naming the
 * user in the request's additional info, for the audit logging configured on the method.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Logging;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common.Communication.REST.Server;
using System.Linq;

namespace Repository.Core.Resource
{
    public class AppObjectPrivilegesResource : IAppObjectPrivilegesResource
    {
        private readonly IAppObjectPrivilegesResourceSupport _appObjectPrivilegesResourceSupport;
        private readonly IUserContext _userContext;

        public AppObjectPrivilegesResource(IAppObjectPrivilegesResourceSupport appObjectPrivilegesResourceSupport, IUserContext userContext)
        {
            _appObjectPrivilegesResourceSupport = appObjectPrivilegesResourceSupport;
            _userContext = userContext;
        }

        [RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.AppObject, UseCase = UseCase.GetAppObjectPrivileges, Service = GarvovexService.Repository)]
        public List<ResourcePrivileges> GetPrivileges(Guid id)
        {
            _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = id.ToString();
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "Get priviligies for app with id '{0}' for user '{1}\\{2}'",
                id, _userContext.CurrentUser().UserDirectory, _userContext.CurrentUser().UserId);

            // ToList copies the returned sequence into the List that the interface method returns.
            return _appObjectPrivilegesResourceSupport.GetPrivileges(id).ToList();
        }
    }
}
