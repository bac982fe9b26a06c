/*
 * Reads and writes per-host configuration values stored as LocalConfig records, caching one record
 * per key. A lookup resolves the local hostname lazily from ILocalHostInfoPersistence. It then
 * queries records by the key's string form and keeps the one whose host matches
 * case-insensitively. Get serves from the cache unless a fresh read is requested, and turns a
 * missing record or hostname into an empty string. Set always rereads, then updates or adds the
 * record and replaces the cache entry.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Communication;
using Repository.Core.Repository.Common;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Core.Exceptions;

namespace Repository.Core.Settings
{
    public class LocalConfigStash : ILocalConfigStash
    {
        private readonly IWorkScope _workScope;
        private readonly ILocalHostInfoPersistence _localHostInfoPersistence;
        private readonly ConcurrentDictionary<LocalConfigKey, LocalConfig> _cache;

        private string _localHostname;
        private readonly object _localHostnameLock = new object();

        /// <summary>
        /// While persistence returns nothing the lookup is retried on every access; the first
        /// hostname found is kept until ResetLocalHostname clears it.
        /// </summary>
        private string LocalHostname
        {
            get
            {
                lock (_localHostnameLock)
                {
                    if (_localHostname == null && _localHostInfoPersistence.TryGetLocalHostInfo(out var localHostInfo))
                    {
                        _localHostname = localHostInfo.Hostname;
                    }

                    return _localHostname;
                }
            }
        }
        
        public LocalConfigStash(IWorkScope workScope, ILocalHostInfoPersistence localHostInfoPersistence)
        {
            _workScope = workScope;
            _localHostInfoPersistence = localHostInfoPersistence;
            _cache = new ConcurrentDictionary<LocalConfigKey, LocalConfig>();
        }
        
        private LocalConfig GetFromRepository(LocalConfigKey key, ISecurityAwareRepository repository)
        {
            // Serializes repository lookups across threads. A missing hostname raises
            // EntityNotFoundException, which TryGet treats the same as a missing record.
            lock (_cache)
            {
                if (LocalHostname == null)
                {
                    throw new EntityNotFoundException(
                        () => "Host.cfg not present, can't retrieve LocalConfig (this is normal before node registration)");
                }
                var stringKey = key.ToString();
                var localConfig = repository
                    .GetAllWithoutSecurity<LocalConfig>(config => config.Key == stringKey)
                    .FirstOrDefault(config => config.HostName.Equals(LocalHostname, StringComparison.OrdinalIgnoreCase));
                // Having no record for this key on this host is reported the same way as a missing
                // hostname.
                if (localConfig == null)
                {
                    throw new EntityNotFoundException();
                }
                return localConfig.GetCopy();
            }
        }
        
        private bool TryGet(LocalConfigKey key, LocalConfigCachePolicy cachePolicy, ISecurityAwareRepository repository, out LocalConfig localConfig)
        {
            // Uses the caller's repository when one is given, as Set does inside its own work
            // scope; otherwise it opens a new unit of work for the read.
            Func<LocalConfigKey, LocalConfig> getLocalConfig = configKey =>
            {
                if (repository != null)
                {
                    return GetFromRepository(configKey, repository);
                }
                return _workScope.Work<ISecurityAwareRepository, LocalConfig>(x => GetFromRepository(configKey, x));
            };
            try
            {
                // Cached reuses an existing entry and loads only on a miss; Fresh always reloads
                // and overwrites the entry. When the loader throws, ConcurrentDictionary stores
                // nothing, so a missing key is looked up again on the next call.
                localConfig = cachePolicy == LocalConfigCachePolicy.Cached ?
                    _cache.GetOrAdd(key, getLocalConfig) :
                    _cache.AddOrUpdate(key, getLocalConfig, (configKey, _) => getLocalConfig(configKey));
            }
            catch (EntityNotFoundException)
            {
                localConfig = null;
            }

            return localConfig != null;
        }

        public string Get(LocalConfigKey key, LocalConfigCachePolicy cachePolicy = LocalConfigCachePolicy.Cached)
        {
            // A missing record and a stored empty value both come back as an empty string.
            return TryGet(key, cachePolicy, null, out var localConfig) ? localConfig.Value : string.Empty;
        }

        public T Get<T>(LocalConfigKey key, T defaultValue = default(T), LocalConfigCachePolicy cachePolicy = LocalConfigCachePolicy.Cached)
        {
            // Returns defaultValue when Converter cannot turn the stored string into T.
            return Converter.TryConvertValue(Get(key, cachePolicy), typeof(T), out var result) 
                ? (T) result 
                : defaultValue;
        }


        public void Set(LocalConfigKey key, string value)
        {
            _workScope.Work<ISecurityAwareRepository>(repository =>
            {
                repository.RunWithoutSecurity(() =>
                {
                    // Reads fresh, so the choice between update and add is made against the stored
                    // record rather than a possibly stale cache entry.
                    if (TryGet(key, LocalConfigCachePolicy.Fresh, repository, out var localConfig))
                    {
                        localConfig.Value = value;
                        repository.Factory.GetModelRepository<LocalConfig>().Update(localConfig);
                    }
                    else
                    {
                        // The new record is tied to the current LocalHostname, and Identify is
                        // called before Add.
                        localConfig = new LocalConfig { Key = key.ToString(), Value = value, HostName = LocalHostname };
                        localConfig.Identify();
                        repository.Factory.GetModelRepository<LocalConfig>().Add(localConfig);
                    }

                    _cache.AddOrUpdate(key, localConfig.GetCopy(), (_, __) => localConfig.GetCopy());
                });
            });
        }


        public void Set<T>(LocalConfigKey key, T value)
        {
            Set(key, value.ToString());
        }

        /// <summary>
        /// The next read of LocalHostname reloads it; values already in the cache are left in
        /// place.
        /// </summary>
        public void ResetLocalHostname()
        {
            lock (_localHostnameLock)
            {
                _localHostname = null;
            }
        }
    }
}
