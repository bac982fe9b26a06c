/*
 * Keeps user directories in the store and mirrors every read and write through an
 * IUserDirectoryHandler. Reads pass each stored directory through the handler to fill its external
 * fields. Updates identify each setting, persist, then hand each result to the handler. Each new
 * directory is reloaded and security-filtered, and gets a user sync task and a weekly schema event
 * before being registered with the handler. Deletes remove rows first and then tell the handler
 * each ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Users;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Repository
{
    public class UserDirectoryRepository : ModelRepository<UserDirectory>, IUserDirectoryRepository
    {
        /// <summary>
        /// Consulted after every read, update, add and delete; what callers get back is the
        /// handler's return value, not the stored copy.
        /// </summary>
        private readonly IUserDirectoryHandler _userDirectoryHandler;

        public UserDirectoryRepository(ITypeResolver typeResolver, ITransactionRepository repository,
            ISecurityFilter securityFilter, ICollector<UserDirectory> collector, IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges,
            ITransactionUtility transactionUtility, INodeConfig nodeConfig, IEntityValidator<UserDirectory> validator,
            IUserDirectoryHandler userDirectoryHandler) : base(
            typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil,
            expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _userDirectoryHandler = userDirectoryHandler;
        }

        /// <summary>
        /// The returned object comes from the handler and may not be the same instance as item.
        /// </summary>
        protected override UserDirectory SetVirtualProperties(UserDirectory item)
        {
            return UpdateExternalFields(item);
        }

        protected override IEnumerable<UserDirectory> ExecuteGetAllByMany<TKey>(
            Expression<Func<UserDirectory, TKey>> propertySelector, IEnumerable<TKey> keys,
            params Expression<Func<UserDirectory, object>>[] forceLoadReferenceProperties)
        {
            // Select is lazy, so the handler is called once per directory, only as the caller
            // enumerates.
            return base.ExecuteGetAllByMany(propertySelector, keys, forceLoadReferenceProperties)
                .Select(UpdateExternalFields);
        }

        protected override IEnumerable<UserDirectory> ExecuteUpdateMany(
            IEnumerable<RepositoryObjectPair<UserDirectory>> itemPairs)
        {
            foreach (var itemPair in itemPairs)
            {
                foreach (var setting in itemPair.Item.Settings)
                {
                    setting.Identify();
                }
            }

            // ToList makes the base update finish before any handler call, but the Select after it
            // is still lazy: UpdateUserDirectory runs only when the result is enumerated, and
            // again on each enumeration.
            return base.ExecuteUpdateMany(itemPairs).ToList().Select(ud => _userDirectoryHandler.UpdateUserDirectory(ud));
        }

        protected override IEnumerable<UserDirectory> PostAddMany(IEnumerable<Guid> ids,
            IEnumerable<UserDirectory> items, bool appendPrivileges, long privilegesFilter)
        {
            var result = new List<UserDirectory>();
            try
            {
                // Items are listed once; each directory is re-read by ID and filtered, so the task
                // refers to the stored, filtered copy.
                var items2 = items.ToList();
                for (int i = 0; i < items2.Count; i++)
                {
                    var userDirectory = Repository.Single<UserDirectory>(items2[i].ID);
                    userDirectory = SecurityFilter.FilterSingle(userDirectory, appendPrivileges, privilegesFilter);

                    // Names build on the directory name: "Corp" gives task "Corp_usersynctask" and
                    // event "Corp_usersynctask schema".
                    var userSyncTask = new UserSyncTask
                    {
                        ID = Guid.NewGuid(),
                        Enabled = true,
                        Name = userDirectory.Name + "_usersynctask",
                        TaskType = TaskTypeEnum.UserSync,
                        UserDirectory = userDirectory
                    };
                    userSyncTask.Identify();
                    userSyncTask = RepositoryFactory.GetModelRepository<UserSyncTask>().Add(userSyncTask);

                    // First run is five minutes after now (UTC); the filter string embeds today's
                    // weekday as its enum number via :D, e.g. Wednesday gives "3", and
                    // ExpirationDate is one day before DateTime.MaxValue.
                    var newSchemaEvent = new SchemaEvent
                    {
                        ID = Guid.NewGuid(),
                        Name = userSyncTask.Name + " schema",
                        Enabled = true,
                        EventType = EventTypeEnum.Schema,
                        StartDate = DateTime.UtcNow + TimeSpan.FromMinutes(5),
                        IncrementDescription = "0 0 1 0",
                        IncrementOption = IncrementOptionEnum.weekly,
                        SchemaFilterDescriptionString = $"* * - {DateTime.UtcNow.DayOfWeek:D} * * * *",
                        ExpirationDate = (DateTime.MaxValue - TimeSpan.FromDays(1)).ToUniversalTime(),
                        UserSyncTask = userSyncTask,
                        ReloadTask = null,
                        ExternalProgramTask = null
                    };
                    newSchemaEvent.Identify();
                    RepositoryFactory.GetModelRepository<SchemaEvent>().Add(newSchemaEvent);

                    // The handler's result is collected, so callers get the handler's view of the
                    // new directory.
                    result.Add(_userDirectoryHandler.AddUserDirectory(userDirectory));
                }
            }
            catch (PersistenceFailedException persistenceFailedException)
            {
                // Only persistence failures are rewrapped with the localized add-failed message,
                // keeping the original as the inner exception; other exceptions pass through as
                // they are.
                throw new PersistenceFailedException(
                    () => QRS.repository_core_repository_userdirectoryrepository_add_failed,
                    persistenceFailedException);
            }

            return result;
        }

        protected override void ExecuteDeleteMany(IEnumerable<UserDirectory> items)
        {
            // The handler is told only after the store delete returns, so a throwing base delete
            // leaves the handler untouched.
            base.ExecuteDeleteMany(items);

            items.ToList().ForEach(item => _userDirectoryHandler.DeleteUserDirectory(item.ID));
        }

        private UserDirectory UpdateExternalFields(UserDirectory item)
        {
            return _userDirectoryHandler.GetUserDirectory(item);
        }
    }
}
