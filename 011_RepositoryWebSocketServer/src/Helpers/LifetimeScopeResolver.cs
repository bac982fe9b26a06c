/*
 * Implements the resolver over Autofac. The generic Resolve pulls T straight from the scope. The
 * two-type form resolves an Autofac Func<T1, T2> factory and calls it with the parameter, so T2 is
 * built with T1 supplied. The non-generic overload does the same for sessions, but first opens a
 * nested scope.
 */
using System;
using Autofac;
using Repository.WebSocketServer.Interfaces;
using Garvovex.Sense.Common.Communication.Server;

namespace Repository.WebSocketServer.Helpers
{
    internal class LifetimeScopeResolver : ILifetimeScopeResolver
    {
        public IRepositoryWebSocketSession Resolve(ILifetimeScope lifetimeScope,
            IWebSocketContextFacade webSocketContextFacade)
        {
            var repositoryWebSocketSessionFactory = lifetimeScope.BeginLifetimeScope()
                .Resolve<Func<IWebSocketContextFacade, IRepositoryWebSocketSession>>();
            return repositoryWebSocketSessionFactory(webSocketContextFacade);
        }

        public T Resolve<T>(ILifetimeScope lifetimeScope)
        {
            return lifetimeScope.Resolve<T>();
        }

        public T2 Resolve<T1, T2>(ILifetimeScope lifetimeScope, T1 param)
        {
            var factory = lifetimeScope.Resolve<Func<T1, T2>>();
            return factory(param);
        }
    }
}
