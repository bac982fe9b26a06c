// Stand-in for EntityFramework.Locator of EntityFramework.Extended: the service locator through which the batch
// extensions find the IBatchRunner (the project registers PgSqlBatchRunner).
using System;
using System.Collections.Concurrent;

namespace EntityFramework
{
    public static class Locator
    {
        public static Container Current { get; } = new Container();
    }

    public class Container
    {
        private readonly ConcurrentDictionary<Type, Func<object>> _factories = new ConcurrentDictionary<Type, Func<object>>();

        /// <summary>Registers the factory for a service, replacing any earlier one.</summary>
        public void Register<TService>(Func<TService> factory) where TService : class => _factories[typeof(TService)] = factory;

        public TService Resolve<TService>() where TService : class =>
            _factories.TryGetValue(typeof(TService), out var factory)
                ? (TService)factory()
                : throw new InvalidOperationException("No " + typeof(TService).Name + " is registered with the Locator.");
    }
}
