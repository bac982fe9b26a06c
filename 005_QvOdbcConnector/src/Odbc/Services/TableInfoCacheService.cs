using System;
using System.Collections.Concurrent;
using Garvovex.Connectors.Common;
using Garvovex.Connectors.Common.Utilities.EventAggregator;

namespace Garvovex.Connectors.Odbc.Services
{
    /// <summary>
    /// Keeps table and field lists read from the source until the engine connects again.
    /// </summary>
    public class TableInfoCacheService
    {
        private readonly ConcurrentDictionary<string, object> cache = new ConcurrentDictionary<string, object>();

        public TableInfoCacheService(IEventAggregator eventAggregator)
        {
            eventAggregator.Subscribe<ConnectEvent>(e => cache.Clear());
        }

        public T Get<T>(string key, Func<T> load)
        {
            return (T)cache.GetOrAdd(key, k => load());
        }
    }
}
