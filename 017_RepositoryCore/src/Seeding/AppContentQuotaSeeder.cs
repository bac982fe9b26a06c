/*
 * Creates the single app-content upload quota row when the quota table is empty, working under
 * elevated privileges, and reports whether it wrote anything. Any existing row, whatever its
 * values, makes Seed a no-op that returns false.
 */
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
  public class AppContentQuotaSeeder : ISeeder
  {
    private readonly IModelRepository<AppContentQuota> _appContentQuotaRepo;
    private readonly IPrivileges _privileges;

    public AppContentQuotaSeeder(IPrivileges privileges, IModelRepository<AppContentQuota> appContentQuotaRepo)
    {
      _privileges = privileges;
      _appContentQuotaRepo = appContentQuotaRepo;
    }

    public string Name
    {
      get { return "App-level quota values for file upload."; }
    }

    public int Priority()
    {
      return 9; // Can be run anytime after table creation
    }

    public bool Seed(VersionInfo versionInfo)
    {
      using (_privileges.ElevatePrivileges())
      {
        var quotaExists = _appContentQuotaRepo.GetCount() > 0;

        if (quotaExists)
        {
          return false;
        }

        // The shifts give 50 × 2^20 = 52,428,800 bytes per file and 200 × 2^20 = 209,715,200 bytes
        // per library, and an int holds both.
        var appContentQuota = new AppContentQuota
          {
            ID = SeedConstants.AppContentQuotaId,
            MaxFileSize    = 50 << 20, // bytes, ie 50MB
            MaxLibrarySize = 200 << 20 // bytes, ie 200MB
        };
        
        appContentQuota.Identify();
        _appContentQuotaRepo.Add(appContentQuota);
      }
      return true;
    }
  }
}
