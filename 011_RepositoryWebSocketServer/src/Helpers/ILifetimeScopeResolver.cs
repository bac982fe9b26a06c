/*
 * Resolves services from a given Autofac scope, either directly or through a one-parameter
 * factory.
 */
using Autofac;

namespace Repository.WebSocketServer.Helpers
{
    public interface ILifetimeScopeResolver
    {
        T Resolve<T>(ILifetimeScope lifetimeScope);
        T2 Resolve<T1, T2>(ILifetimeScope lifetimeScope, T1 param);
    }
}
