/*
 * Lists all streams in engine form for callers allowed to use the Engine API. It first requires a
 * current, available licence at the EX product level. The licence lookup runs with security
 * disabled, while the stream read does not.
 */
namespace Repository.Core.Resource
{
    using System.Collections.Generic;
    using System.Linq;

    using Autofac.Features.Indexed;

    using Garvovex.Sense.Common.Exceptions;
    using Garvovex.Sense.Common.Logging;

    using global::Repository.Core.Licensing;
    using global::Repository.Core.Security;
    using global::Repository.Core.Security.UserManagement;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Model.Extensions;
    using global::Repository.Domain.Repository.Common;
    using global::Repository.Localization;

    internal class EngineStream_LegacyResource : IEngineStream_LegacyResource
    {
        private readonly IModelRepository<Stream> _streamRepository;
        private readonly ILicenseVault _licenseVault;
        private readonly IPrivileges _privileges;
        private readonly IUserContext _userContext;

        public EngineStream_LegacyResource(IModelRepository<Stream> streamRepository, ILicenseVault licenseVault, IPrivileges privileges, IUserContext userContext)
        {
            _streamRepository = streamRepository;
            _licenseVault = licenseVault;
            _privileges = privileges;
            _userContext = userContext;
        }

        [RESTMethodLogging(
            Service = GarvovexService.RepositoryService,
            ManualLogging = true)]
        public List<EngineStream> List()
        {
            // The access check comes before the licence lookup, so a caller without access never
            // reaches it.
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");               
            }

            // Security is disabled only for the licence lookup inside this using block. The stream
            // read below is outside the block.
            using (_privileges.DisableSecurity())
            {
                var license = _licenseVault.GetCurrentLicenseWithoutSecurity(LicenseProductLevel.EX, _userContext);
              
                // A missing licence and one that is not available both end in the same
                // SecurityException.
                if (license == null || !license.IsAvailable)
                {
                    throw new SecurityException(() => QRS.repository_core_license_not_available);
                }
            }

            // GetAll runs outside the disabled-security block, and each stream is mapped with
            // EngineStream.To.
            return _streamRepository.GetAll().Select(EngineStream.To).ToList();
        }
    }
}
