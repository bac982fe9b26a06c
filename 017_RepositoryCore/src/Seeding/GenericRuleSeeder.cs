/*
 * Supplies the Generic category and its one default system rule to the shared upgrade and install
 * logic in SystemRuleSeeder. The default list comes from an iterator, so each read of DefaultRules
 * yields a new SystemRule instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Seeding.Support;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    public class GenericRuleSeeder : SystemRuleSeeder
    {
        public GenericRuleSeeder(IRuleSeederSupport ruleSeederSupport) : base(ruleSeederSupport)
        {
        }

        protected override string RuleCategory => "Generic";

        protected override IEnumerable<SystemRule> DefaultRules => GetDefaultGenericRules();

        public override string Name => "generic rules";

        public override int Priority()
        {
            return 9;
        }

        private static IEnumerable<SystemRule> GetDefaultGenericRules()
        {
            // SeedId is the identity the base class uses when it passes excluded rules to
            // GenerateActions. Category repeats RuleCategory, so the rule belongs to the category
            // this seeder manages.
            yield return new SystemRule {
                Name = "ExpandSystemNotification",
                Rule = "subject.targetGroups = resource.group or subject.targetUsers = resource",
                ResourceFilter = "User_*",
                Actions = 2,
                Comment = "Describes how target users should be expanded from a system notification",
                Category = "Generic",
                Subcategory = "SystemNotification",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = Guid.Parse("2812f72b-587a-48ea-9b03-e800803d28f3"),
                Version = 1
            };
        }
    }
}
