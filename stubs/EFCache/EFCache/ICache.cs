// Stand-in for EFCache.ICache: the store behind the query cache (the project implements it in EntityFrameworkQueryCache).
using System;
using System.Collections.Generic;

namespace EFCache
{
    public interface ICache
    {
        bool GetItem(string key, out object value);

        void PutItem(string key, object value, IEnumerable<string> dependentEntitySets, TimeSpan slidingExpiration, DateTimeOffset absoluteExpiration);

        void InvalidateSets(IEnumerable<string> entitySets);

        void InvalidateItem(string key);
    }
}
