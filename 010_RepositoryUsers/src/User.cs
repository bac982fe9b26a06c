/*
 * Declares the sync job kinds and the contracts around user synchronization. These cover access to
 * the user and user directory repositories, an engine that exposes the directory factory, and
 * workers run either for a set of directory IDs or for one directory limited to given users.
 */
using System;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Domain.Repository.Common;
using Repository.Domain.Model;

namespace Repository.Users
{
  public enum SyncJobType { Import, ImportSingle, Delete }

  public interface IUserRepositoryHandler
  {
    IModelRepository<Domain.Model.User> GetUserRepository();
    IModelRepository<Domain.Model.UserDirectory> GetUserDirectoryRepository();
  }

  public interface IUserSyncEngine : Core.Users.IUserHandler, IDisposable
  {
    Factories.IUserDirectoryFactory GetUserDirectoryFactory();
  }

  public interface IUserSyncEngineWorker
  {
    void Work(params Guid[] userDirectoryIds);
  }

  public interface ISyncUsersWorker : IUserSyncEngineWorker
  {
    void Work(Guid udcId, params string[] usersToFilterOn);
  }
}
