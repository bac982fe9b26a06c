/*
 * Exposes the rule cache through the generic cache interface. It reports the cache's entry count
 * and modification date. Invalidation rebuilds the cache from every stored SystemRule: the
 * repository is reached through the security scope's WorkDisabled callback, each rule is converted
 * with ToRuleContainer, and the full list is passed to Initialize.
 */
using System;
using System.Linq;
using Garvovex.RulesEngine.Cache;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource.Support
{
    public class SystemRuleCacheFacade : ICacheApi
    {
        private readonly IRuleCache _ruleCache;
        private readonly ISecurityWorkScope _securityWorkScope;

        public SystemRuleCacheFacade(IRuleCache ruleCache, ISecurityWorkScope securityWorkScope)
        {
            _ruleCache = ruleCache;
            _securityWorkScope = securityWorkScope;
        }

        public CacheType CacheType => CacheType.Rule;

        /// <summary>
        /// This is recomputed on every read, counting the cache's entries each time.
        /// </summary>
        public CacheInfo CacheInfo => new CacheInfo { Size = _ruleCache.Cache.Count(), ModifiedDate = _ruleCache.ModifiedDate };

        public void InvalidateCache()
        {
            _securityWorkScope.WorkDisabled<IModelRepository<SystemRule>>(repo =>
            {
                // ToList builds the whole list before Initialize is called, so the cache receives
                // the complete set in one call.
                _ruleCache.Initialize(repo
                    .GetAll()
                    .Select(rule => rule.ToRuleContainer())
                    .ToList());
            });
        }
    }
}
