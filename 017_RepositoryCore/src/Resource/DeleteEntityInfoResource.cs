/*
 * Returns logged deleted entities of one root model type, and only to service accounts or users
 * with the RootAdmin role. Optional filters are the deleting user, a start date, an entity id and
 * skip/take paging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Exceptions;
using Repository.Localization;
using StringComparison = System.StringComparison;

namespace Repository.Core.Resource
{
    class DeleteEntityInfoResource : IDeletedEntityInfoResource
    {
        private readonly IDeletedEntityLog _deletedEntityLog;
        private readonly IUserContext _userContext;

        public DeleteEntityInfoResource(IDeletedEntityLog deletedEntityLog, IUserContext userContext)
        {
            _deletedEntityLog = deletedEntityLog;
            _userContext = userContext;
        }

        public List<DeletedEntityInfo> GetInfo(string type, DateTime deletedFromDate, string deletedByUser = null,
            int skip = 0, int take = 0, Guid id = new Guid())
        {
            User user = _userContext.CurrentUser();
            // Callers who are neither a service account nor a RootAdmin are rejected before any
            // type lookup or log query happens.
            if (!user.IsServiceAccount() && !user.Roles.Contains("RootAdmin"))
                throw new Garvovex.Sense.Common.Exceptions.SecurityException(QRS.repository_core_repository_common_modelrepository_forbidden);
            // Matching ignores case, so a type name in any letter case resolves to its registered
            // class; the class's own Name, not the caller's text, is then passed to the log.
            var modelType = ModelRegistry.RootModelClasses.FirstOrDefault(t => string.Equals(t.Name, type, StringComparison.OrdinalIgnoreCase));
            if (modelType == null) throw new ValidationFailedException("Invalid Entity Type " + type);
            return _deletedEntityLog.GetAll(modelType.Name, deletedByUser, deletedFromDate, skip, take, id);
        }
    }
}
