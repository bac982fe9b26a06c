/*
 * Contracts for a cache of user directory connectors keyed by directory ID. The cache can be
 * queried in bulk or for a single ID, and it can be reloaded. The reload itself is handed to a
 * separate worker contract.
 */
using System;
using System.Collections.Generic;
using Repository.Core.Users;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Domain.Model;

namespace Repository.Users.Factories
{
  public interface IUserDirectoryFactory : IUserDirectoryHandler
  {
    IDictionary<Guid, IUserDirectoryConnector> GetAllUserDirectories(params Guid[] userDirectoryIds);
    IDictionary<Guid, IUserDirectoryConnector> GetValidUserDirectories(params Guid[] userDirectoryIds);
    bool TryGetValue(Guid userDirectoryId, out IUserDirectoryConnector udc);
    void ReloadUserDirectories();
  }

  public interface IUserDirectoryFactoryReloadWorker
  {
    void ReloadUserDirectories();
  }
}
