/*
 * Declares rule seeding support. It computes SystemRuleActions for a category from the desired
 * rules and the excluded seed ids, and it adds, deletes and updates rules, with updates passed as
 * pairs of rules.
 */
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Seeding.Support
{
    public interface IRuleSeederSupport
    {
        RuleSeederSupport.SystemRuleActions GenerateActions(string ruleCategory, IEnumerable<SystemRule> desiredRules, IEnumerable<Guid> excludedSeedIds);
        void AddRules(IEnumerable<SystemRule> rulesToAdd);
        void DeleteRules(IEnumerable<SystemRule> rulesToDelete);
        void UpdateRules(IEnumerable<Tuple<SystemRule, SystemRule>> rulesToUpdate);
    }
}
