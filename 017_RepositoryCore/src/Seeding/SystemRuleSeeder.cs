/*
 * Base for seeders that keep one category of system rules in line with a hard-coded default list.
 * On a seed-data upgrade it asks the support object to compare the category against DefaultRules,
 * leaving out the SeedIds of ExcludedRules. It then applies deletes, adds and updates in that
 * order and returns true if any of those lists had entries. On a new installation it adds the
 * excluded and default rules outright. In every other case nothing is written and it returns
 * false.
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Seeding.Support;
using Repository.Domain.Model;

namespace Repository.Core.Seeding
{
    public abstract class SystemRuleSeeder : ISeeder
    {
        private readonly IRuleSeederSupport _ruleSeederSupport;
        protected abstract string RuleCategory { get; }
        protected abstract IEnumerable<SystemRule> DefaultRules { get; }
        public abstract string Name { get; }

        protected SystemRuleSeeder(IRuleSeederSupport ruleSeederSupport)
        {
            _ruleSeederSupport = ruleSeederSupport;
        }

        /// <summary>
        /// Null unless overridden. The null-conditional in Seed then passes a null exclusion array
        /// to GenerateActions.
        /// </summary>
        protected virtual IEnumerable<SystemRule> ExcludedRules => null;

        public bool Seed(VersionInfo versionInfo)
        {
            bool seedingMade = false;
            // This check comes first, so when both IsSeedDataUpgrade and IsNewInstallation are
            // set, only the comparing path runs.
            if (versionInfo.IsSeedDataUpgrade)
            {
                var systemRuleActions = _ruleSeederSupport.GenerateActions(RuleCategory, DefaultRules, ExcludedRules?.Select(rule => rule.SeedId).ToArray());

                if (systemRuleActions.RulesToDelete.Any()) {
                    _ruleSeederSupport.DeleteRules(systemRuleActions.RulesToDelete);
                    seedingMade = true;
                }

                if (systemRuleActions.RulesToAdd.Any()) {
                    _ruleSeederSupport.AddRules(systemRuleActions.RulesToAdd);
                    seedingMade = true;
                }

                if (systemRuleActions.RulesToUpdate.Any()) {
                    _ruleSeederSupport.UpdateRules(systemRuleActions.RulesToUpdate);
                    seedingMade = true;
                }
            } else if (versionInfo.IsNewInstallation) {
                //This will seed rules that might be in the list of excluded rules, but that is fine.
                _ruleSeederSupport.AddRules(ExcludedRules);
                _ruleSeederSupport.AddRules(DefaultRules);
                seedingMade = true;
            }

            return seedingMade;
        }

        public abstract int Priority();
    }
}
