/*
 * Returns an app's internal record in engine form, and only to callers whose user context allows
 * Engine API access.
 */
namespace Repository.Core.Resource
{
    using System;

    using Autofac.Features.Indexed;

    using Garvovex.Sense.Common.Exceptions;
    using Garvovex.Sense.Common.Logging;

    using global::Repository.Core.Security;
    using global::Repository.Core.Security.UserManagement;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Model.Extensions;
    using global::Repository.Domain.Repository.Common;

    internal class EngineAppInternal_LegacyResource : IEngineAppInternal_LegacyResource
    {
        private readonly IModelRepository<AppInternal> _appInternalRepository;
        private readonly IUserContext _userContext;

        public EngineAppInternal_LegacyResource(IModelRepository<AppInternal> appInternalRepository, IUserContext userContext)
        {
            _appInternalRepository = appInternalRepository;
            _userContext = userContext;
        }

        public EngineAppInternal GetEngineAppInternal(Guid id)
        {
            // The access check runs before any repository read, so a caller without access reads
            // nothing.
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            // Loaded with the one-argument Get, then mapped by AsEngineAppInternal.
            return _appInternalRepository.Get(id).AsEngineAppInternal();
        }
    }
}
