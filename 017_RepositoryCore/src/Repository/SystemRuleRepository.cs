/*
 * Enforces write rules for system rules and records every add, update and delete in two audit
 * logs. The checks apply only to users for whom IsDisabledUser is false. Adds reject seeded rules
 * with a non-zero Version and mark the rest "Custom". Updates reject ReadOnly rules unless a
 * command-line flag allows it, and reject changes to SeedId, Version or Category; a Default rule
 * that changes in substance turns "Custom". Deletes refuse ReadOnly rules, and for a seeded rule
 * they write a RemovedSystemRule entry when no other rule with the same SeedId and Version
 * remains; GetRuleLogText builds the one-line description every log message uses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Localization;
using ModelRepository = Repository.Core.Repository.Common.ModelRepository<Repository.Domain.Model.SystemRule>;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Util;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository
{
    internal class SystemRuleRepository : ModelRepository
    {
        private readonly ILogMaster _logMaster;
        private readonly IUserContext _userContext;
        private readonly IPrivileges _privileges;
        
        /// <summary>
        /// Logger for the repository-filter facility, set once in the constructor; messages passed
        /// to it are lambdas formatted only when Info invokes them.
        /// </summary>
        private IQSLog AuditLog { get; }
        private static readonly Type _declaringType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;

        public SystemRuleRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter,
            ICollector<SystemRule> collector, IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil, IExpressionBuilder expressionBuilder, IUserContext userContext,
            IPrivileges privileges, ITransactionUtility transactionUtility, INodeConfig nodeConfig,
            IEntityValidator<SystemRule> validator, ILogMaster logMaster)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _logMaster = logMaster;
            AuditLog = logManager.GetLogger(Facility.RepositoryFilter, _declaringType);
            _userContext = userContext;
            _privileges = privileges;
        }

        /// <summary>
        /// Always returns true, so the only way to reject the batch is the SecurityException, which
        /// can leave earlier items already switched to "Custom". Example: a SeedId with Version 2
        /// throws, while a SeedId with Version 0, or an empty SeedId, passes and gets Type
        /// "Custom".
        /// </summary>
        protected override bool PreAddMany(ref List<SystemRule> items)
        {
            var user = UserContext.CurrentUser();

            foreach (var item in items)
            {
                // Users for whom IsDisabledUser is true skip the check and keep whatever Type they
                // supplied.
                if (!user.IsDisabledUser())
                {
                    if (item.SeedId != Guid.Empty && item.Version != 0)
                    {
                        throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
                    }
                    item.Type = "Custom";
                }
            }
            return true;
        }

        protected override IEnumerable<SystemRule> PostAddMany(IEnumerable<Guid> ids, IEnumerable<SystemRule> items,
            bool appendPrivileges, long privilegesFilter)
        {
            // Ids and items are matched by position, so both sequences must come in the same order
            // and length; materializing them also avoids re-enumerating them for each index.
            var idsList = ids.ToList();
            var itemsList = items.ToList();

            for (var i = 0; i < itemsList.Count; i++)
            {
                var logItem = itemsList[i];
                var id = idsList[i];
                // A null entry is reloaded by its id under elevated privileges, so the log still
                // has a name and rule text to show.
                if (logItem == null)
                {
                    using (_privileges.ElevatePrivileges())
                    {
                        logItem = Get(id, false, privilegesFilter);
                    }
                }
                
                // Both entries report a fixed code 0 and "Success"; the security log builds its
                // text at once, while AuditLog formats its text only when the lambda runs.
                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), _userContext, SecurityClass.System, string.Empty, id.ToString(), logItem.Name, "/qrs/addsystemrule", UseCase.SystemRuleAdd, 0, "Success", 
                    string.Format(CultureInfo.InvariantCulture, "System rule with id '{0}' and rule \"{1}\" added by '{2}'", id, GetRuleLogText(logItem), _userContext.CurrentRealUser().UserName()), null, false);

                AuditLog.Info(new AuditLogData(AuditLogData.UserAction.Add, UserContext, id), 
                    () => string.Format(CultureInfo.InvariantCulture, "System rule \"{0}\" added", GetRuleLogText(logItem)));

            }

            // The original ids and items sequences are passed on, not the lists, so any reloaded
            // logItem is used only for logging.
            return base.PostAddMany(ids, items, appendPrivileges, privilegesFilter);
        }

        protected override void ExecuteDeleteMany(IEnumerable<SystemRule> items)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                // The user check runs inside the transaction, and the ReadOnly guard fires before
                // anything is written, so a batch holding a single ReadOnly rule deletes nothing.
                var isDisabledUser = UserContext.CurrentUser().IsDisabledUser();
                if (!isDisabledUser)
                {
                    if (items.Any(a => a.Type == "ReadOnly"))
                    {
                        throw new SecurityException(() => QRS.repository_core_repository_systemrulerepository_delete_readonly_rule_forbidden);
                    }

                    //Add item to removed system rule repository if it is a rule that has been modified
                    using (Privileges.DisableSecurity())
                    {
                        // Snapshot of the batch used by both last-of-its-kind checks below; the
                        // loop itself still walks items.
                        var batch = items.ToList();
                        foreach (var item in items)
                        {
                            // Rules without a SeedId never get a RemovedSystemRule entry.
                            if (item.SeedId == Guid.Empty)
                            {
                                continue;
                            }

                            //Only items which is the last rule of vendor will be deleted.
                            //If we have rules with same name defined more than once then they all should not be deleted.
                            //This could potentially caused a problem with propagation and the order of sync as
                            //the receiver could first sync an older "deleted"-rule that will delete all rules with this seedid and version if they
                            //exist already when the sync removed rule is executed and then sync a newer rule afterwards, which would cause it
                            //to be deleted again, and we will not have a removed rule for it afterwards.
                            //Prevent deletion if this happens, we could argue about which state we would "expect" with the missing removed rule situation
                            //but this is a way to avoid "normal" flow problems.
                            if (batch.Last(o => o.SeedId == item.SeedId && o.Version == item.Version).ID != item.ID)
                            {
                                // Example: for a batch [r1, r2] that both have SeedId S and
                                // Version 1, r1 stops here and only r2 goes on, so at most one
                                // entry is written per SeedId and Version in a batch.
                                continue;
                            }

                            // Skips the entry while another stored rule outside this batch still
                            // has the same SeedId and Version.
                            if (!IsLastRuleWithSameSeedIdAndVersion(item, batch))
                            {
                                continue;
                            }

                            // Identify is called before Add, and the entry is written through the
                            // RemovedSystemRule repository inside the same transaction and
                            // security scope.
                            var removedItem = new RemovedSystemRule { SeedId = item.SeedId, Version = item.Version };
                            removedItem.Identify();
                            RepositoryFactory.GetModelRepository<RemovedSystemRule>().Add(removedItem);
                        }
                    }
                }
                
                //all updates need to be inside a transaction regardless wether we have decided to log or not.
                base.ExecuteDeleteMany(items);

                // Audit logging
                foreach (var rule in items)
                {
                    // These log calls run inside the transaction after the base delete, so they
                    // are skipped if the delete throws.
                    _logMaster.AddAuditSecurityLogging(LogManager, GetType(), _userContext, SecurityClass.System, string.Empty, rule.ID.ToString(), rule.Name, "/qrs/deletesystemrule", UseCase.SystemRuleDelete, 0, "Success", 
                        string.Format(CultureInfo.InvariantCulture, "System rule with id '{0}' in category '{1}' and rule \"{2}\" deleted by '{3}'", rule.ID, rule.Category, GetRuleLogText(rule), _userContext.CurrentRealUser().UserName()), null, false);

                    AuditLog.Info(new AuditLogData(AuditLogData.UserAction.Delete, UserContext, rule.ID),
                        () => string.Format(CultureInfo.InvariantCulture, "System rule \"{0}\" deleted by '{1}'", GetRuleLogText(rule),
                            _userContext.CurrentRealUser().UserName()));
                }
                
            });
        }

        protected override void ExecuteDeleteManyBy(Type relatedType, IEnumerable<IRepositoryObject> sourceItems)
        {
            // Deletes first, then logs one entry per source item; the ID logged belongs to the
            // source item, not to a rule, and null is passed because no rule name is at hand.
            base.ExecuteDeleteManyBy(relatedType, sourceItems);

            foreach (var item in sourceItems)
            {
                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), _userContext, SecurityClass.System, string.Empty, item.ID.ToString(), null, "/qrs/deletesystemrulebytype", UseCase.SystemRuleDelete, 0, "Success", 
                    string.Format(CultureInfo.InvariantCulture, "System rule with id '{0}'related to type \"{1}\" deleted by '{2}", item.ID, relatedType, _userContext.CurrentRealUser().UserName()), null, false);
                
                AuditLog.Info(new AuditLogData(AuditLogData.UserAction.Delete, UserContext, item.ID),
                    () => string.Format(CultureInfo.InvariantCulture, "System rule related to type \"{0}\" deleted", relatedType));
            }
        }

        protected override IEnumerable<SystemRule> ExecuteUpdateMany(
            IEnumerable<RepositoryObjectPair<SystemRule>> itemPairs)
        {
            foreach (var pair in itemPairs)
            {
                var item = pair.Item;
                var persistedItem = pair.PersistedItem;

                // A failing check throws before any item reaches the base update, though pairs
                // earlier in the loop may already have had Type changed to "Custom".
                if (!UserContext.CurrentUser().IsDisabledUser())
                {
                    // Check if user tries to update a readonly rule.
                    if (persistedItem.Type == "ReadOnly" && (bool)NodeConfig.CommandLine.RuleEngineAllowUpdateReadOnlyRule == false)
                    {
                        // Thrown only when the stored rule is ReadOnly and the
                        // RuleEngineAllowUpdateReadOnlyRule command-line value is false; the
                        // persisted Type is checked, so sending a different Type in the request
                        // does not lift the guard.
                        throw new SecurityException(() => QRS.repository_core_repository_systemrulerepository_update_readonly_rule_forbidden);
                    }

                    // Check if user tries to update read-only properties.
                    if (persistedItem.SeedId != item.SeedId || persistedItem.Version != item.Version || persistedItem.Category != item.Category)
                    {
                        // SeedId, Version and Category are compared against the stored rule, and
                        // any difference is rejected.
                        throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
                    }

                    // When we update a default rule that has some changes we must
                    //  change the type to "Custom".
                    if (persistedItem.Type == "Default" && SignificantChange(item, persistedItem))
                    {
                        // Example: changing only Disabled on a Default rule leaves it Default,
                        // since SignificantChange does not compare Disabled, while changing Rule
                        // makes it Custom.
                        item.Type = "Custom";
                    }
                }
            }

            // ToList forces the base update to finish before any logging, and the resulting list
            // is returned unchanged.
            var updatedItems = base.ExecuteUpdateMany(itemPairs).ToList();

            foreach (var item in updatedItems)
            {
                //The intent of this line instead of just getting item.ID is to prevent nasty edge cases where the ID could have been changed by a development
                var persistedItem = itemPairs.Select(pair => pair.PersistedItem).FirstOrDefault(pi => pi.ID == item.ID);
                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), _userContext, SecurityClass.System, string.Empty, item.ID.ToString(), item.Name, null,
                    UseCase.SystemRuleUpdate, 0, "Success", 
                    string.Format(CultureInfo.InvariantCulture, "System rule with id '{0}' updated from \"{1}\" to \"{2}\" by '{3}'", item.ID, GetRuleLogText(persistedItem), GetRuleLogText(item), _userContext.CurrentRealUser().UserName()), null, false);

                // The persisted rule's ID is recorded here, while the security log above uses the
                // updated item's ID.
                AuditLog.Info(new AuditLogData(AuditLogData.UserAction.Update, UserContext, persistedItem.ID),
                    () => string.Format(CultureInfo.InvariantCulture, "System rule changed from \"{0}\" to \"{1}\"",
                                GetRuleLogText(persistedItem), GetRuleLogText(item)));
            }
            return updatedItems;
        }


        /// <summary>
        /// True when any of six editable fields differs; Type, Disabled, SeedId, Version and
        /// Category are not compared, and changes to the last three are already rejected by the
        /// caller.
        /// </summary>
        private static bool SignificantChange(SystemRule item, SystemRule persistedItem)
        {
            return item.Name != persistedItem.Name ||
                   item.Rule != persistedItem.Rule ||
                   item.ResourceFilter != persistedItem.ResourceFilter ||
                   item.Actions != persistedItem.Actions ||
                   item.Comment != persistedItem.Comment ||
                   item.RuleContext != persistedItem.RuleContext;
        }

        /// <summary>
        /// Counts other rules with the same SeedId and Version that the batch being deleted does not
        /// hold. Inside a transaction, rules already marked Deleted are excluded as well.
        /// </summary>
        private bool IsLastRuleWithSameSeedIdAndVersion(SystemRule rule, List<SystemRule> batch)
        {
            // GetAll excludes the rule itself and the batch filter excludes its siblings, so only
            // rules outside this delete count; the query is not run until Any.
            var rulesWithSameSeedIdAndVersion = GetAll(r => r.ID != rule.ID && r.SeedId == rule.SeedId && r.Version == rule.Version)
                .Where(r => batch.All(o => o.ID != r.ID));

            if (TransactionUtility.IsInTransaction)
            {
                // Drops rules this transaction has already marked Deleted, so an earlier delete in
                // the same transaction does not block the entry.
                rulesWithSameSeedIdAndVersion = rulesWithSameSeedIdAndVersion.Where(r => TransactionUtility.GetItemState<SystemRule>(r.ID) != TransactionItemState.Deleted);
            }

            // True when no such rule remains, which lets the caller write the RemovedSystemRule.
            return !rulesWithSameSeedIdAndVersion.Any();
        }

        private string GetRuleLogText(SystemRule systemRule)
        {
            var actionText = string.Empty;
            // The category picks the helper that turns the Actions bitmask into names; any other
            // category leaves actionText empty.
            switch (systemRule.Category)
            {
                case "Security":
                    actionText = string.Join(", ", SecurityActionHelper.BitmaskToStrings(systemRule.Actions));
                    break;
                case "Sync":
                    actionText = string.Join(", ", SyncActionHelper.BitmaskToStrings(systemRule.Actions));
                    break;
                case "License":
                    actionText = string.Join(", ", LicenseActionHelper.BitmaskToStrings(systemRule.Actions));
                    break;
                default:
                    break;
            }

            var ruleText = string.Format(CultureInfo.InvariantCulture, "category = '{0}' name = '{1}' resourcefilter = '{2}' rule = '{3}' actions = '{4}' disabled='{5}' context='{6}'",
                systemRule.Category, systemRule.Name, systemRule.ResourceFilter, systemRule.Rule, actionText, systemRule.Disabled, Enum.GetName(typeof(RuleContextEnum), systemRule.RuleContext));

            // Seed details are appended only for seeded rules, so a rule with an empty SeedId ends
            // its text at the context field.
            if(systemRule.SeedId != Guid.Empty)
            {
                ruleText += string.Format(CultureInfo.InvariantCulture, " seedId='{0}' version='{1}'", systemRule.SeedId, systemRule.Version);
            }

            return ruleText;
        }
    }
}
