/*
 * On an upgrade from seed data older than 201605261540, marks one active root admin as
 * undeleteable, working under elevated privileges, so that at least one such user is protected.
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
  internal class UserSeeder : ISeeder
  {
    private readonly IModelRepository<User>  _userRepository;
    private readonly IPrivileges             _privileges;

    public UserSeeder(IModelRepository<User> userRepository, IPrivileges privileges)
    {
       _userRepository = userRepository;
       _privileges     = privileges;
    }

    public string Name
    {
      get { return "user"; }
    }

    public int Priority()
    {
      return 9; // Run after table creation
    }

    public bool Seed(VersionInfo versionInfo)
    {
      var seeded = false;

      // Both conditions are required, so a new installation skips this step. Seeded is true
      // whenever the branch runs, even if the helper changes no user.
      if (versionInfo.IsSeedDataUpgrade && versionInfo.OldSeedDataVersion < 201605261540L)
      {
        MakeOldestRootAdminUndeleteable();
        seeded = true;
      }

      return seeded;
    }

    private void MakeOldestRootAdminUndeleteable()
    {
      using (_privileges.ElevatePrivileges())
      {
        // Inactive users are excluded. RolesString.Contains is a case-sensitive substring test, so
        // any role text containing RootAdmin matches.
        IList<User> rootAdminUsers = _userRepository.GetAll(user => !user.Inactive).Where(user => user.RolesString.Contains("RootAdmin")).ToList();

        bool existsUndeleteableRootAdmin = rootAdminUsers.Any(user => user.DeleteProhibited);

        if (existsUndeleteableRootAdmin)
        {
          return;
        }

        // The earliest CreatedDate wins. OrderBy is stable, so ties keep repository order, and an
        // empty list yields null.
        User oldestRootAdmin = rootAdminUsers.OrderBy(user => user.CreatedDate).FirstOrDefault();

        if (oldestRootAdmin == null)
        {
          return;
        }
        
        oldestRootAdmin.DeleteProhibited = true;
        _userRepository.Update(oldestRootAdmin);
      }
    }
  }
}
