/*
 * Supplies the Sync category's default system rules to the shared rule-seeding base class, which
 * reads them through DefaultRules. Two rules are defined. The first targets the central node for
 * all resources. The second targets non-central nodes for App_ resources, except those in the
 * monitoring apps stream that the stream seeder creates.
 */
using System;
using System.Collections.Generic;
using Repository.Core.Seeding.Support;
using Repository.Domain.Model;

namespace Repository.Core.Seeding
{
    public class SyncRuleSeeder : SystemRuleSeeder
    {
        public SyncRuleSeeder(IRuleSeederSupport ruleSeederSupport)
            : base(ruleSeederSupport)
        {
        }

        protected override string RuleCategory => "Sync";

        protected override IEnumerable<SystemRule> DefaultRules => GetDefaultSyncRules();

        public override string Name => "sync rules";

        public override int Priority()
        {
            return 9;
        }

        /// <summary>
        /// Public and static so the defaults can be read without a seeder instance; every
        /// enumeration builds fresh rule objects.
        /// </summary>
        public static IEnumerable<SystemRule> GetDefaultSyncRules()
        {
            yield return new SystemRule
            {
                Name = "ResourcesOnCentralNode",
                Rule = "node.iscentral = \"true\"",
                ResourceFilter = "*",
                Actions = 1,
                Comment = "All resources need to be accessible on the central node",
                Category = "Sync",
                Type = "ReadOnly",
                RuleContext = default(RuleContextEnum),
                SeedId = Guid.Parse("F05AA823-FED0-4882-B22E-067100853B66"),
                Version = 2
            };

            // The monitoring stream ID is concatenated into the rule text as a quoted string, so
            // the exclusion matches the same fixed ID the stream seeder uses.
            yield return new SystemRule
            {
                Name = "ResourcesOnNonCentralNodes",
                Rule = "node.iscentral = \"false\" and resource.stream.id != \"" + SeedConstants.MonitoringAppsStreamId.ToString() + "\"",
                ResourceFilter = "App_*",
                Actions = 1,
                Comment = "All resources need to be accessible on the non-central nodes, except the monitoring apps",
                Category = "Sync",
                Type = "Default",
                RuleContext = default(RuleContextEnum),
                SeedId = Guid.Parse("BB38A0B8-EF68-4AA9-81B8-CC07351C7742"),
                Version = 4
            };
        }
    }
}
