/*
 * Declares the per-call user context. SetContext fills it, with or without a user, and the context
 * then answers who the current and real users are, which environment applies, and whether engine
 * API access is allowed. Push takes a user and returns an IElevation, and Pop returns a User. Two
 * ContextAction properties track the SystemOperations and UserActions flags.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Exceptions;
using Repository.Domain.Model;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server.CallContext;

namespace Repository.Core.Security.UserManagement
{
    public interface IUserContext : ICallContext
    {
        ContextAction<SystemOperations> SystemOperations { get; }
        ContextAction<UserActions> UserActions { get; }
        ILifetimeScope LifetimeScope { get; }
        void SetContext(User user, string security, TraceValue traceValue, string userDirectory, string userId, CallContext.ProxyInformation proxy, IHttpListenerRequestWrapper httpRequest = null, string capabilities = null, string requestSeqId = "", string commandSignature = "", string originatorContextId = "");
        /// <summary>
        /// Differs from the overload above by taking a typed CallContextSecurity and a capabilities
        /// sequence instead of strings.
        /// </summary>
        void SetContext(User user, CallContext.CallContextSecurity security, TraceValue traceValue, string userDirectory, string userId, CallContext.ProxyInformation proxy, IHttpListenerRequestWrapper httpRequest = null, IEnumerable<string> capabilities = null, string requestSeqId = "", string commandSignature = "", string originatorContextId = "");
        void SetContext(string security, TraceValue traceValue, CallContext.ProxyInformation proxy, IHttpListenerRequestWrapper httpRequest = null, string capabilities = null, string originatorContextId = "");
        User CurrentUser();
        User CurrentRealUser();
        Environment Environment();
        void Refresh(User user);
        IElevation Push(User user, string environmentAttributes = null);
        User Pop();
        bool EngineApiAccessAllowed { get; }
    }
}
