/*
 * Switches the user context to a repository object's owner for the switcher's lifetime. The
 * constructor pushes the owner, or the current user when the object has no owner, and Dispose pops
 * that entry again, so it is meant to be used in a using block.
 */
using System;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Security.UserManagement
{
  public class UserContextSwitcher : IUserContextSwitcher
  {
    private readonly IUserContext _userContext;
    private bool _disposed;

    public UserContextSwitcher(IRepositoryObject originalItem, IUserContext userContext)
    {
      _userContext = userContext;
      _userContext.Push(GetUser(originalItem));
    }

    private Domain.Model.User GetUser(IRepositoryObject item)
    {
      var owned = item as IOwnedObject;
      if (owned == null)
        return _userContext.CurrentUser();

      var result = owned.Owner;
      return result == null ? _userContext.CurrentUser() : result;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      try
      {
        // Skips a second Dispose, so one switcher pops at most once.
        if (_disposed)
          return;

        if (disposing)
        {
          _userContext.Pop();
        }

        _disposed = true;
      }
      catch
      {
        //ignore
      }
    }

  }
}
