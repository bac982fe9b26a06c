/*
 * Points every stored SharedContent item at the default shared-content whitelist, which
 * FileExtensionWhiteListSeeder creates under SharedContentDefaultWhiteListId. This runs only for
 * seed data older than 201705051107.
 */
using Garvovex.Sense.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
  internal class SharedContentSeeder : ISeeder
  {
    private readonly IModelRepository<SharedContent>     _sharedContentRepo;
    private readonly IModelRepository<FileExtensionWhiteList> _fileExtensionWhiteListRepo;

    public SharedContentSeeder(IModelRepository<SharedContent> sharedContentRepo,
                               IModelRepository<FileExtensionWhiteList> fileExtensionWhiteListRepo)
    {
      _sharedContentRepo         = sharedContentRepo;
      _fileExtensionWhiteListRepo = fileExtensionWhiteListRepo;
    }

    public string Name
    {
      get { return "shared content"; }
    }

    public int Priority()
    {
      return 7; // Run after WhiteListSeeder
    }

    public bool Seed(VersionInfo versionInfo)
    {
      if (versionInfo.OldSeedDataVersion < 201705051107L)
      {
        bool returnValue = false;
        // Fetched once, and the same whitelist object is assigned to every item in the loop.
        var whiteList = _fileExtensionWhiteListRepo.Get(SeedConstants.SharedContentDefaultWhiteListId);

        foreach (var sharedContent in _sharedContentRepo.GetAll())
        {
          sharedContent.WhiteList = whiteList;
          _sharedContentRepo.Update(sharedContent);
          // Seed returns true only when at least one shared content item existed; an empty
          // repository gives false even though the version check passed.
          returnValue = true;
        }

        return returnValue;
      }

      return false;
    }
  }
}
