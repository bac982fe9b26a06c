/*
 * Creates one default OdagService record when no OdagService exists yet, working under elevated
 * privileges. The new service is disabled, has logging off and allows at most one concurrent
 * request.
 */
using System.Linq;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
  public class OdagServiceSettingsSeeder : ISeeder
  {
    private readonly IModelRepository<OdagService>    _odagServiceRepository;
    private readonly IPrivileges                      _privileges;

    public OdagServiceSettingsSeeder(IPrivileges privileges,
                                     IModelRepository<OdagService> odagServiceRepository)
    {
      _odagServiceRepository = odagServiceRepository;
      _privileges            = privileges;
    }

    public string Name
    {
      get { return "OdagService Settings"; }
    }

    public int Priority()
    {
      return 9; // Run at any time
    }

    public bool Seed(VersionInfo versionInfo)
    {
      using (_privileges.ElevatePrivileges())
      {
        // Any existing service, whatever its settings, makes Seed return false, so settings
        // changed later are never overwritten by this seeder.
        if (_odagServiceRepository.GetAll().Any())
          return false;

        var odagService = new OdagService
          {
            Settings = new OdagServiceSettings
            {
              Enabled                = false,
              LogLevel               = LogLevelEnum.Off,
              MaxConcurrentRequests  = 1
            }
          };
          odagService.Identify();
        _odagServiceRepository.Add(odagService);
      }
        // Reached only after the Add, because the early return above handles the case where a
        // service already exists.
        return true;
    }
  }
}
