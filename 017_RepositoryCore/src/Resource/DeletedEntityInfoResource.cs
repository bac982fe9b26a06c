/*
 * Serves the log of deleted entities to service accounts and to users with the RootAdmin role.
 * GetInfo checks the caller's role first, then resolves the requested type name against the root
 * model classes, and queries IDeletedEntityLog with the filters and paging values it received.
 */
using Garvovex.Sense.Common.Exceptions;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Repository.Core.Resource
{
    internal class DeletedEntityInfoResource : IDeletedEntityInfoResource
    {
        private readonly global::Repository.Core.Database.IDeletedEntityLog _deletedEntityLog;
        private readonly IUserContext _userContext;

        public DeletedEntityInfoResource(global::Repository.Core.Database.IDeletedEntityLog deletedEntityLog, IUserContext userContext)
        {
            _deletedEntityLog = deletedEntityLog;
            _userContext = userContext;
        }

        //Example REST call: "?type=App&deletedByUser=user1&deletedFromDate=2019-10-06T13:00:00.000Z"
        //Returns a list of DeletedEntityInfo based on the given params.
        public List<DeletedEntityInfo> GetInfo(string type, DateTime deletedFromDate, string deletedByUser = null, int skip = 0, int take = 0, Guid id = default)
        {
            User currentUser = _userContext.CurrentUser();
            // Both conditions must fail before the request is rejected, so a service account needs
            // no role and a RootAdmin needs no service account.
            if (!currentUser.IsServiceAccount() && !currentUser.Roles.Contains("RootAdmin"))
            {
                throw new Garvovex.Sense.Common.Exceptions.SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
            }
            //Finding the type in the model.
            Type modelType = ModelRegistry.RootModelClasses.FirstOrDefault(t => string.Equals(t.Name, type, StringComparison.OrdinalIgnoreCase));

            //If no type found it throws an error. 
            if (modelType == null)
            {
                throw new ValidationFailedException(() => "Invalid Entity Type " + type);
            }

            // The resolved class's own name is passed on rather than the caller's string, so the
            // log query always gets the registry's spelling.
            return _deletedEntityLog.GetAll(modelType.Name, deletedByUser, deletedFromDate, skip, take, id);
        }
    }
}
