/*
 * Builds the four default file-extension whitelists, one per library type, from the extensions
 * already stored in the repository. The content library, extension and shared content lists get
 * every stored extension except xml. The app content list gets only the stored extensions whose
 * names are in a fixed set. Each list goes to the creation helper keyed by its seed ID. The work
 * happens only on a new installation or on an upgrade from seed data older than 201705051107, and
 * otherwise Seed returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Repository.Core.Seeding.Support;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
  public class FileExtensionWhiteListSeeder : ISeeder
  {
    private readonly IModelRepository<FileExtension>  _fileExtensionRepo;
    private readonly ICreationHelper                  _creationHelper;  

    public FileExtensionWhiteListSeeder(IModelRepository<FileExtension> fileExtensionRepo, ICreationHelper creationHelper)
    {
        _fileExtensionRepo = fileExtensionRepo;
        _creationHelper = creationHelper;
    }

    public string Name
    {
      get { return "default file extension white lists"; }
    }

    public int Priority()
    {
      return 8; // Run after FileExtensionSeeder
    }

    public bool Seed(VersionInfo versionInfo)
    {
      if (versionInfo.IsNewInstallation || versionInfo.OldSeedDataVersion < 201705051107L)
      {
        // ToList materialises the query so that FindAll can filter it in memory. The comparison
        // ignores case, so "XML" and "Xml" are dropped as well.
        var fileExtensions = _fileExtensionRepo.GetAll().ToList();
        //Xml is an XXE security risk, so it should not be in the whitelist by default
        fileExtensions = fileExtensions.FindAll(x => !x.Name.Equals("xml", StringComparison.OrdinalIgnoreCase));

        // The same filtered List instance is assigned to this whitelist and the next two, so a
        // change to that list object in memory shows in all three.
        var libWhiteList = new FileExtensionWhiteList
          {
            ID               = SeedConstants.ContentLibraryDefaultWhiteListId,
            LibraryType      = ContentLibraryType.ContentLibrary,
            IsDefault        = true,
            FileExtensions   = fileExtensions
          };
        _creationHelper.AddIfNotExistsById(libWhiteList);

        var extWhiteList = new FileExtensionWhiteList
          {
            ID             = SeedConstants.ExtensionLibraryDefaultWhiteListId,
            LibraryType    = ContentLibraryType.Extension,
            IsDefault      = true,
            FileExtensions = fileExtensions
          };
        _creationHelper.AddIfNotExistsById(extWhiteList);

        var shareWhiteList = new FileExtensionWhiteList
          {
            ID             = SeedConstants.SharedContentDefaultWhiteListId,
            LibraryType    = ContentLibraryType.SharedContent,
            IsDefault      = true,
            FileExtensions = fileExtensions
          };
        _creationHelper.AddIfNotExistsById(shareWhiteList);

        var appFileExtensions = GetAppContentFileExtensions();
        var appWhiteList = new FileExtensionWhiteList
          {
            ID             = SeedConstants.AppContentDefaultWhiteListId,
            LibraryType    = ContentLibraryType.AppContent,
            IsDefault      = true,
            FileExtensions = appFileExtensions.ToList()
          };
        _creationHelper.AddIfNotExistsById(appWhiteList);

        // True is returned whenever this branch runs, whether or not the helper added anything.
        return true;
      }

      return false;
    }

    private IEnumerable<FileExtension> GetAppContentFileExtensions()
    {
      var appContentDefaultWhiteListExtensions = new HashSet<string>
        {
          "csv",
          "txt",
          "tab",
          "qvo",
          "mem",
          "skv",
          "prn",
          "log",
          "xls",
          "xlw",
          "xlsx",
          "xlsm",
          "fix",
          "dat",
          "qvd",
          "qvx",
          "kml",
          "jpeg",
          "jpg",
          "png",
          "gif"
        };
      // A name must match a set entry exactly, because the HashSet uses the default case-sensitive
      // comparer. Stored extensions missing from the set are left out, and so are set entries with
      // no stored extension. xml is absent here, as it is in the other lists.
      return _fileExtensionRepo.GetAll(x => appContentDefaultWhiteListExtensions.Contains(x.Name));
    }
  }
}
