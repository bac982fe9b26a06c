/*
 * Plans and applies changes to the seeded system rules of one category. GenerateActions matches
 * the category's non-Custom rules to the desired rules by SeedId. It returns rules to delete,
 * rules to add and (current, desired) pairs to update. The caller then hands those lists to
 * DeleteRules, AddRules and UpdateRules.
 */
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Seeding.Support
{
    public class RuleSeederSupport : IRuleSeederSupport
    {
        private readonly IModelRepository<SystemRule> _systemRuleRepo;
        private readonly IModelRepository<RemovedSystemRule> _removedSystemRuleRepo;
        private readonly ICreationHelper _creationHelper;

        public RuleSeederSupport(IModelRepository<SystemRule> systemRuleRepo, IModelRepository<RemovedSystemRule> removedSystemRuleRepo, ICreationHelper creationHelper)
        {
            _systemRuleRepo = systemRuleRepo;
            _removedSystemRuleRepo = removedSystemRuleRepo;
            _creationHelper = creationHelper;
        }

        public SystemRuleActions GenerateActions(string ruleCategory, IEnumerable<SystemRule> desiredRules,
            IEnumerable<Guid> excludedSeedIds)
        {
            // Materialising once means every later pass, and the Disabled flag set below, work on
            // the same rule instances.
            desiredRules = desiredRules.ToList();
            // A null exclusion list is treated as excluding nothing.
            if (excludedSeedIds == null)
            {
                excludedSeedIds = new List<Guid>();
            }
            var currentSeededRulesInCategory = _systemRuleRepo.GetAll(s => s.Category == ruleCategory && s.Type != "Custom").Where(s => !excludedSeedIds.Contains(s.SeedId)).ToList();

            SystemRuleActions ret = new SystemRuleActions();

            // Except uses SeedId alone and yields distinct results, so two desired rules sharing a
            // SeedId produce only one add.
            ret.RulesToDelete = currentSeededRulesInCategory.Except(desiredRules, new RuleSeedComparer()).ToList();
            ret.RulesToAdd = desiredRules.Except(currentSeededRulesInCategory, new RuleSeedComparer()).ToList();

            // Remove any rules to add if the seedId and version exist in RemovedSystemRules
            var removedRules = _removedSystemRuleRepo.GetAll().ToList();
            ret.RulesToAdd = ret.RulesToAdd.Where(rule => !removedRules.Any(r => r.SeedId == rule.SeedId && r.Version == rule.Version)).ToList();

            var customRulesInCategory = _systemRuleRepo.GetAll(s => s.Category == ruleCategory && s.Type == "Custom").ToList();
            // Remove any rules to add if their seedId version combo already exists in custom rules
            ret.RulesToAdd = ret.RulesToAdd.Where(rule => !customRulesInCategory.Any(c => c.SeedId == rule.SeedId && c.Version == rule.Version)).ToList();

            // A rule still to be added whose SeedId exists as a custom or removed rule at another
            // version is added disabled. For example, removed S v1 and desired S v2 gives S v2
            // added with Disabled set.
            foreach (var rule in ret.RulesToAdd.Where(rule => customRulesInCategory.Any(c => c.SeedId == rule.SeedId && c.Version != rule.Version) || removedRules.Any(c => c.SeedId == rule.SeedId && c.Version != rule.Version)))
            {
                rule.Disabled = true;
            }

            ret.RulesToUpdate = new List<Tuple<SystemRule,SystemRule>>();
            // A desired rule is paired with the first current rule sharing its SeedId but not its
            // Version, in either direction. The break stops at that one match.
            foreach (var desiredRule in desiredRules)
            {
                foreach (var currentRule in currentSeededRulesInCategory)
                {
                    if (desiredRule.SeedId == currentRule.SeedId && desiredRule.Version != currentRule.Version)
                    {
                        ret.RulesToUpdate.Add(new Tuple<SystemRule, SystemRule>(currentRule, desiredRule));
                        break;
                    }
                }
            }
            return ret;
        }

        public void AddRules(IEnumerable<SystemRule> rulesToAdd)
        {
            // A null list is a no-op here.
            if (rulesToAdd == null)
            {
                return;
            }
            foreach (var rule in rulesToAdd)
            {
                // For each rule, passes an update action that copies its fields onto a match. It
                // also passes a predicate that matches a non-Custom rule with the same SeedId.
                _creationHelper.AddOrUpdate(rule, r => UpdateRule(rule,r), r => r.SeedId == rule.SeedId && r.Type != "Custom");
            }
        }

        public void DeleteRules(IEnumerable<SystemRule> rulesToDelete)
        {
            foreach (var rule in rulesToDelete)
            {
                // Deletion goes by the rule's ID only.
                _systemRuleRepo.Delete(rule.ID);
            }
        }

        public void UpdateRules(IEnumerable<Tuple<SystemRule, SystemRule>> rulesToUpdate)
        {
            foreach (var tuple in rulesToUpdate)
            {
                // The desired values are copied onto the stored rule, Item1, before it is saved,
                // so the stored ID and SeedId are kept.
                UpdateRule(tuple.Item2, tuple.Item1);
                _systemRuleRepo.Update(tuple.Item1);
            }
        }

        /// <summary>
        /// Copies the content fields and Version. ID, SeedId, Category and Disabled on the existing
        /// rule are left as they were.
        /// </summary>
        private static void UpdateRule(SystemRule newRule, SystemRule existingRule)
        {
            existingRule.Type = newRule.Type;
            existingRule.Name = newRule.Name;
            existingRule.Rule = newRule.Rule;
            existingRule.ResourceFilter = newRule.ResourceFilter;
            existingRule.Actions = newRule.Actions;
            existingRule.Comment = newRule.Comment;
            existingRule.RuleContext = newRule.RuleContext;
            existingRule.Version = newRule.Version;
        }

        public class SystemRuleActions
        {
            public IList<SystemRule> RulesToDelete { get; set; }
            public IList<SystemRule> RulesToAdd { get; set; }
            public List<Tuple<SystemRule, SystemRule>> RulesToUpdate { get; set; }
        }

        /// <summary>
        /// Two rules count as equal when their SeedIds match. The hash comes from SeedId too, so
        /// Except groups them the same way.
        /// </summary>
        internal class RuleSeedComparer : IEqualityComparer<SystemRule>
        {

            public bool Equals(SystemRule x, SystemRule y)
            {
                return x.SeedId == y.SeedId;
            }

            public int GetHashCode(SystemRule rule)
            {
                return rule.SeedId.GetHashCode();
            }
        }
    }
}
