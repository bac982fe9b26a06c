/*
 * Supplies fixed rules-engine options. The last cached rule comes from the node's command line,
 * and the three pattern flags are always true. Every setter throws InvalidOperationException, so
 * the configuration is read-only.
 */
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common;
using System;

namespace Repository.Core.Security.RulesEngine
{
    public class RuleEngineGlobalConfiguration : IRulesEngineConfiguration
    {
        private readonly INodeConfig _nodeConfig;

        public RuleEngineGlobalConfiguration(INodeConfig nodeConfig)
        {
            _nodeConfig = nodeConfig;
        }

        public Guid LastRuleInRuleCache
        {
            // Read through the node config on every get rather than stored in the constructor.
            get { return _nodeConfig.CommandLine.RuleEngineCacheLastRule; }

            set
            {
                throw new InvalidOperationException("Not possible to set this property");
            }
        }

        public bool SupportNonConstantMatchesPatterns
        {
            get { return true; }

            set
            {
                throw new InvalidOperationException("Not possible to set this property");
            }
        }

        public bool SupportNonConstantLikePatterns
        {
            get { return true; }

            set
            {
                throw new InvalidOperationException("Not possible to set this property");
            }
        }

        public bool IsMatchesCaseSensitive
        {
            // Always true, and assigning any value, even true, throws.
            get { return true; }

            set
            {
                throw new InvalidOperationException("Not possible to set this property");
            }
        }

    }
}
