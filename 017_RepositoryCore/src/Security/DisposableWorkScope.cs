using System;
using Autofac;

namespace Repository.Core.Security
{
#pragma warning disable 419
  /// <summary>
  /// Represent result of new resolve from container (using BeginLifetimeScope)
  /// </summary>
  /// <remarks>This class is NOT thread safe</remarks>
  public class DisposableWorkScope : IDisposableWorkScope
  {
    private readonly ILifetimeScope _containingScope;

    private bool _disposed;

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only sets the flag; the scopes handed out by Work are not tracked here and stay the caller's
    /// to dispose.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (_disposed)
      {
        return;
      }

      _disposed = true;
    }

    public DisposableWorkScope(ILifetimeScope containingScope)
    {
      _containingScope = containingScope;
    }

    /// <summary>
    /// Runs the action in a new child lifetime scope. On success the scope is returned still open
    /// and the caller must dispose it, which also disposes what was resolved. On failure the scope
    /// is disposed and the exception reaches the caller.
    /// </summary>
    public IDisposable Work<T>(Action<T> action)
    {
      var newScope = _containingScope.BeginLifetimeScope();
      try
      {
        var item = newScope.Resolve<T>();
        action(item);
      }
      catch
      {
        newScope.Dispose();
        throw;
      }
      return newScope;
    }

    /// <summary>
    /// Resolves in declaration order, so a failing resolve stops the action from running; same
    /// disposal rules as the single-argument overload.
    /// </summary>
    public IDisposable Work<T, T1>(Action<T, T1> action)
    {
      var newScope = _containingScope.BeginLifetimeScope();
      try
      {
        var item = newScope.Resolve<T>();
        var item1 = newScope.Resolve<T1>();
        action(item, item1);
      }
      catch
      {
        newScope.Dispose();
        throw;
      }
      return newScope;
    }

    public IDisposable Work<T, T1, T2>(Action<T, T1, T2> action)
    {
      var newScope = _containingScope.BeginLifetimeScope();
      try
      {
        var item = newScope.Resolve<T>();
        var item1 = newScope.Resolve<T1>();
        var item2 = newScope.Resolve<T2>();
        action(item, item1, item2);
      }
      catch
      {
        newScope.Dispose();
        throw;
      }
      return newScope;
    }

    public IDisposable Work<T, T1, T2, T3, T4>(Action<T, T1, T2, T3, T4> action)
    {
      var newScope = _containingScope.BeginLifetimeScope();
      try
      {
        var item = newScope.Resolve<T>();
        var item1 = newScope.Resolve<T1>();
        var item2 = newScope.Resolve<T2>();
        var item3 = newScope.Resolve<T3>();
        var item4 = newScope.Resolve<T4>();
        action(item, item1, item2, item3, item4);
      }
      catch
      {
        newScope.Dispose();
        throw;
      }
      return newScope;
    }
  }
}
