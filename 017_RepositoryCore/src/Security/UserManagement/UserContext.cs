/*
 * Keeps a per-call stack of user-and-environment pairs on top of the base call context, so code
 * can act as another user for a while and then return to the previous one. SetContext fills in the
 * base context and pushes the request's user with an environment built from the base Security.
 * Push and Pop then nest further entries, and CurrentUser and Environment read the top entry.
 * CurrentRealUser searches from the top for an entry that counts as a real user. CurrentUser and
 * Environment throw until a SetContext or Push has added an entry.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Communication.Communication.Proxy;
using Repository.Domain.Model;
using System.Linq;
using Garvovex.Sense.Common;

namespace Repository.Core.Security.UserManagement
{
  public class UserContext : CallContext, IUserContext
  {
    private readonly Stack<Elevation> _elevationStack;

    public UserContext(ILifetimeScope lifetimeScope)
    {
      _elevationStack = new Stack<Elevation>();
      LifetimeScope = lifetimeScope;
      SystemOperations = new ContextAction<SystemOperations>(UserManagement.SystemOperations.None);
      UserActions = new ContextAction<UserActions>(UserManagement.UserActions.None);
    }
    public ContextAction<SystemOperations> SystemOperations { get; }

    public ContextAction<UserActions> UserActions { get; }

    public ILifetimeScope LifetimeScope { get; }


    public void SetContext(User user, string security, TraceValue traceValue,
      string userDirectory, string userId,
      ProxyInformation proxy, IHttpListenerRequestWrapper httpRequest = null, string capabilities = null,
      string requestSeqId = "", string commandSignature = "", string originatorContextId = "")
    {
      base.SetContext(security, traceValue, userDirectory, userId, proxy, httpRequest, capabilities, requestSeqId,
        commandSignature, originatorContextId);

      // Security is the base property filled by the base SetContext call just above, so that call
      // must come first. Each call adds one more entry and leaves any earlier entries in place.
      _elevationStack.Push(new Elevation { ElevatedUser = user, ElevatedEnvironment = new Environment(Security) });
    }

    public void SetContext(User user, CallContextSecurity security, TraceValue traceValue, string userDirectory, string userId, ProxyInformation proxy,
      IHttpListenerRequestWrapper httpRequest = null, IEnumerable<string> capabilities = null, string requestSeqId = "",
      string commandSignature = "", string originatorContextId = "")
    {
      base.SetContext(security, traceValue, userDirectory, userId, proxy, httpRequest,
        capabilities, requestSeqId, commandSignature, originatorContextId);

      _elevationStack.Push(new Elevation { ElevatedUser = user, ElevatedEnvironment = new Environment(Security) });
    }

    public void SetContext(string security, TraceValue traceValue, ProxyInformation proxy, IHttpListenerRequestWrapper httpRequest = null, string capabilities = null, string originatorContextId = "")
    {
      // This overload takes no User, so it always throws instead of setting a context.
      throw new SecurityException(() => "Unknown user not allowed for repository calls, missing or malformed http header: X-Garvovex-User");
    }

    #region CallContext implementation

    public User CurrentUser()
    {
      if (_elevationStack.Any())
        return _elevationStack.Peek().ElevatedUser;

      throw new Exception("No user set in the current user context");
    }

    public User CurrentRealUser()
    {
      // A Stack enumerates from top to bottom, so this picks the most recently pushed entry that
      // counts as a real user.
      var elevation = _elevationStack.SkipWhile(f => !f.IsRealUser).FirstOrDefault();
      if (elevation != null)
        return elevation.ElevatedUser;

      // Second choice: the topmost entry whose user is a repository service account.
      elevation = _elevationStack.FirstOrDefault(f => f.ElevatedUser.IsRepositoryServiceAccount());
      if (elevation != null)
        return elevation.ElevatedUser;

      // Last fallback, used when the stack is empty or no entry qualifies: a new, unsaved user
      // with an empty ID.
      return new User
      {
        ID = Guid.Empty,
        UserDirectory = "INTERNAL",
        UserId = "bootstrap"
      };
    }

    #endregion

    /// <summary>
    /// The new modifier hides the base Environment member, so the static type of the reference
    /// decides which one runs.
    /// </summary>
    public new Environment Environment()
    {
      if (_elevationStack.Any())
        return _elevationStack.Peek().ElevatedEnvironment;

      throw new Exception("No environment set in the current user context");
    }

    public void Refresh(User user)
    {
      // Updates every entry with a matching ID, so a reloaded user replaces the old copy at all
      // nesting levels.
      foreach (var elevation in _elevationStack)
      {
        if (elevation.ElevatedUser.ID == user.ID)
          elevation.ElevatedUser = user;
      }
    }

    public IElevation Push(User user, string environmentAttributes = null)
    {
      Environment environment;
      // Without attributes, the new entry shares the current top's environment and only the user
      // changes. With attributes, or on an empty stack, it gets a fresh environment built from
      // those attributes.
      if (string.IsNullOrEmpty(environmentAttributes) && _elevationStack.Any())
        environment = _elevationStack.Peek().ElevatedEnvironment;
      else
        environment = new Environment(new CallContextSecurity(environmentAttributes));

      var elevation = new Elevation { ElevatedUser = user, ElevatedEnvironment = environment };
      _elevationStack.Push(elevation);
      return elevation;
    }

    public User Pop()
    {
      // Stack.Pop throws InvalidOperationException on an empty stack, so each Pop must follow a
      // matching Push or SetContext.
      return _elevationStack.Pop().ElevatedUser;
    }

    public bool EngineApiAccessAllowed
    {
      get
      {
        // Engine API access is refused only when the proxy marked the request as an engine API
        // route.
        var isProxyApiCall = Proxy.RouteType == ProxyRouteType.EngineApi;
        return !isProxyApiCall;
      }
    }

    private class Elevation : IElevation
    {
      public User ElevatedUser { get; set; }
      public Environment ElevatedEnvironment { get; set; }
      public bool ActAsRealUser { get; set; }

      public bool IsRealUser
      {
        get
        {
          // An entry is real when it is flagged ActAsRealUser, or when its user is neither
          // disabled nor a repository service account.
          return ActAsRealUser || (!ElevatedUser.IsDisabledUser() && !ElevatedUser.IsRepositoryServiceAccount());
        }
      }
    }
  }
}
