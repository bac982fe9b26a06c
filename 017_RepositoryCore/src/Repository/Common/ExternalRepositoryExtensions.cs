namespace Repository.Core.Repository.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Repository.Core.Exceptions;
    using global::Repository.Core.Security;
    using global::Repository.Core.Seeding;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Repository.Common;
    using global::Repository.Domain.Validation;
    using global::Repository.Localization;

    /// <summary>
    /// Helpers for repository calls that are used together during node registration.
    /// </summary>
    static class ExternalRepositoryExtensions
    {
        /// <summary>
        /// Identify and add
        /// </summary>
        public static void IdentifyAndAdd<T>(this IModelRepository<T> repository, T item)
            where T : class, IValidatable<T>, IRepositoryObject
        {
            // Identify runs first so the item's ID is set before Add stores it.
            repository.Identify(item);
            repository.Add(item, false);
        }

        public static void IdentifyAndAdd<T>(this ISecurityAwareRepository repository, T item)
            where T : class, IValidatable<T>, IRepositoryObject
        {
            repository.Identify(item);
            repository.AddWithoutSecurity(item);
        }

        /// <summary>
        /// Configuration objects have no table: identifying one gives it its Id.
        /// </summary>
        public static void Identify(this ISecurityAwareRepository repository, DefaultConfigurationObject item)
        {
            if (item == null)
            {
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_identify_item_is_null);
            }

            item.Identify();
        }

        /// <summary>
        /// Identifies the items of the collections that the schema paths name on the item.
        /// </summary>
        public static void SetPkForCollections(this ISecurityAwareRepository repository, IRepositoryObject item, string[] schemaPaths)
        {
            foreach (var schemaPath in schemaPaths)
            {
                var collection = item.GetType().GetProperty(schemaPath.Split('.').Last())?.GetValue(item) as IEnumerable<IRepositoryObject>;
                foreach (var element in collection ?? Enumerable.Empty<IRepositoryObject>())
                {
                    element.Identify();
                }
            }
        }

        /// <summary>
        /// The default site security is the seeded security rule set: the rules the database lacks are added.
        /// </summary>
        public static void ApplyDefaultSiteSecurityConfiguration(this ISecurityAwareRepository repository, DefaultSiteSecurityConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ValidationFailedException(() => "Default site security configuration missing");
            }

            var seedIds = repository.GetAllWithoutSecurity<SystemRule>(x => x.Category == SecurityConstants.RULE_CATEGORY_SECURITY).Select(x => x.SeedId).ToList();
            repository.AddManyWithoutSecurity(SecurityRuleSeeder.GetDefaultSecurityRules().Where(x => !seedIds.Contains(x.SeedId)).ToList());
        }

        /// <summary>
        /// Adds the licence resource rule (rights on License and TermsAcceptance resources) or updates the stored one
        /// to the seeded version; returns the rule written.
        /// </summary>
        public static List<IRepositoryObject> UpsertResourceLicenseRule(this ISecurityAwareRepository repository)
        {
            var rule = SecurityRuleSeeder.GetLicenseRule().Single();
            var stored = repository.GetAllWithoutSecurity<SystemRule>(x => x.SeedId == rule.SeedId).FirstOrDefault();
            if (stored == null)
            {
                return new List<IRepositoryObject> { repository.AddWithoutSecurity(rule) };
            }

            stored.Rule = rule.Rule;
            stored.ResourceFilter = rule.ResourceFilter;
            stored.Actions = rule.Actions;
            stored.Version = rule.Version;
            return new List<IRepositoryObject> { repository.UpdateWithoutSecurity(stored) };
        }

        /// <summary>
        /// The security category's rules.
        /// </summary>
        public static SystemRule[] ToSecurityRuleArray(this IEnumerable<SystemRule> rules)
        {
            return rules.Where(x => x.Category == SecurityConstants.RULE_CATEGORY_SECURITY).ToArray();
        }
    }

    /// <summary>
    /// Schema path of a virtual proxy's load balancing server nodes.
    /// </summary>
    static class LoadBalancingServerNode_Ext
    {
        public const string schemaPath = "VirtualProxyConfig.LoadBalancingServerNodes";
    }
}
