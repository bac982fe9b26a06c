using System;
using System.Security;
using System.Security.Claims;

using Garvovex.Sense.Common.Logging;

using Repository.Core.Security.UserManagement;

using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    //  [API]
    //  User: Engine
    //  User: User

    //  API Section: Repository
    //  API Section: Repository.Server

    //  API Action: Repository.Application.Migration:Apply
    //  -> Engine.App.AppInternal:Create
    //  -> Engine.App.AppInternal:Update
    //  -> Engine.App.AppInternal:Delete
    //  -> Engine.DataConnection.DataConnection:Create
    //  -> Engine.DataConnection.DataConnection:Read
    //  -> Engine.DataConnection.DataConnection:Update
    //  -> Engine.DataConnection.DataConnection:Delete
    //  -> Engine.App.AppDataSegment:Create
    //  -> Engine.App.AppDataSegment:Update
    //  -> Engine.App.AppDataSegment:Delete
    //  -> Engine.App.App:Create
    //  -> Engine.App.App:Read
    //  -> Engine.App.App:Update
    //  -> Engine.App.App:Delete
    //  -> Engine.App.AppObject:Create
    //  -> Engine.App.AppObject:Read
    //  -> Engine.App.AppObject:Update
    //  -> Engine.App.AppObject:Delete

    internal class AppInternalResource : IAppInternalResource
    {
        private readonly IModelRepository<AppInternal> _appInternalRepository;
        private readonly IUserContext _userContext;

        public AppInternalResource(
            IModelRepository<AppInternal> appInternalRepository,
            IUserContext userContext
        ) {
            _appInternalRepository = appInternalRepository;
            _userContext = userContext;
        }

        /// <summary>
        /// Returns the internal record with the given id in engine form. The access check runs
        /// before the repository read, so a refused caller gets a SecurityException and no data is
        /// read.
        /// </summary>
        public EngineAppInternal GetEngineAppInternal(Guid id) {
            // Only Engine or windows users with EXTENDED_SECURITY bit allowed
            if (!_userContext.EngineApiAccessAllowed) {
                throw new SecurityException("Engine API not available for calling service");
            }
            // The record is read without any further per-caller check here; the engine-access flag
            // is the only gate in this method.
            return EngineAppInternal.To(_appInternalRepository.Get(id, true));
        }

    }
}
