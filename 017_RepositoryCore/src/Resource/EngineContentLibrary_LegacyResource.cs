/*
 * Lists content libraries for the engine. It refuses callers without engine API access and returns
 * only libraries whose Type is "Media", converted to the engine form.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common.Exceptions;
using Repository.Localization;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    internal class EngineContentLibrary_LegacyResource : IEngineContentLibrary_LegacyResource
    {
        private readonly IModelRepository<ContentLibrary> _contentLibraryRepository;
        private readonly IUserContext _userContext;

        public EngineContentLibrary_LegacyResource(IModelRepository<ContentLibrary> contentLibraryRepository, IUserContext userContext)
        {
            _contentLibraryRepository = contentLibraryRepository;
            _userContext = userContext;
        }

        public List<EngineContentLibrary> GetAllEngineContentLibraries(bool appendPrivileges = false)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            // The match on "Media" is exact and case-sensitive, because it uses ==.
            // appendPrivileges goes to the repository unchanged, and each result is mapped through
            // EngineContentLibrary.To.
            return _contentLibraryRepository.GetAll((cl) => cl.Type == "Media", appendPrivileges)
                            .Select(EngineContentLibrary.To).ToList();
        }
    }
}
