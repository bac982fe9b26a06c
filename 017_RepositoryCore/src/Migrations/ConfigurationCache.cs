namespace Repository.Core.Migrations
{
    using EFCache;
    using System.Data.Entity;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Infrastructure.DependencyResolution;
    using System.Data.Entity.Infrastructure.Interception;

    public class ConfigurationCache : DbConfiguration, IConfigurationCache
    {
        
        /// <summary>
        /// Null constructor for the dynamic configuration file setup
        /// </summary>
        public ConfigurationCache()
        {

        }
        /// <summary>
        /// Constructor for the dynamic configuration file setup
        /// </summary>
        /// <param name="nodeConfig">The global node configuration</param>
        public ConfigurationCache(INodeConfig nodeConfig, EntityFrameworkQueryCache efQueryCache)
        {
            // When the query cache is off, no interceptor or caching provider is registered and EF
            // runs uncached.
            if (!nodeConfig.CommandLine.EnableEntityFrameworkQueryCache) return;
            // configure EF caching system
            var transactionHandler = new CacheTransactionHandler(efQueryCache);

            AddInterceptor(transactionHandler);

            // The provider is swapped when the configuration loads so every DbProviderServices
            // resolved afterwards is wrapped by CachingProviderServices and shares the same
            // transaction handler.
            Loaded +=
              (sender, args) =>
              {
                  args.ReplaceService<DbProviderServices>(
                      (s, _) =>
                              new CachingProviderServices(s, transactionHandler, new CachingPolicy()));
              };
        }
    }
}
