/*
 * Hard-deletes repository entities whose ModifiedDate is older than a number of days set per type
 * by SoftDeleteDaysAttribute. Execute picks the entity types, and PrepareDeleteMethods builds a
 * closed DeleteOldRecords<T> for each attributed type and caches it with its day count.
 * InvokeDeleteOfOldRecords then runs every cache entry inside an elevated security scope.
 * DeleteOldRecords collects the IDs of matching rows and deletes them through the typed
 * repository, in transactions of up to 5000. The cache is static, so it is shared by all instances
 * and holds entries added by any of them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Garvovex.Sense.Logging;
using Repository.Core.Util;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Agent.Actions
{
    public class EntityCleaningAction : ITriggerAgentCleaningAction, ITriggerAgentActionProvider
    {
        /// <summary>
        /// Keyed by entity type; a type is only prepared once per process, and the first entry
        /// stored for a type is kept.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, DeleteInfo> _deleteMethodInfoCache =
            new ConcurrentDictionary<Type, DeleteInfo>();

        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly IList<string> _typeToClean;
        /// <summary>
        /// Static but reassigned by every constructor, so all instances log through the logger of
        /// the most recently constructed one.
        /// </summary>
        private static IQSLog _log;
        /// <summary>
        /// Per instance, so each new instance checks the cache again for its own type list on its
        /// first Execute.
        /// </summary>
        private bool _methodsPrepared;

        public EntityCleaningAction(
            IQSLogManager logManager,
            ISecurityWorkScope securityWorkScope,
            IList<string> typeToClean)
        {
            _log = logManager.GetLogger(Facility.RepTriggerAgent, GetType());
            _securityWorkScope = securityWorkScope;
            _typeToClean = typeToClean;
        }
        
        public void Execute()
        {
            _log.Info("Executing entity cleaning action");

            IList<Type> entityTypes = new List<Type>();
            // An empty type list means every registered model class is a candidate.
            if (_typeToClean.Count == 0) 
            {
                entityTypes = ModelRegistry.ModelClasses.ToList();
            }
            else
            {
                foreach (var strType in _typeToClean)
                    entityTypes.Add(ModelRegistry.ModelClasses.First(t => t.Name.Equals(strType)));
            }

            // Preparation runs only on the first Execute of an instance; later runs reuse the
            // cache.
            if (!_methodsPrepared)
            {
                _log.Info("Preparing methods for cleaning action");
                PrepareDeleteMethods(entityTypes);
                _log.Info("Done preparing methods for cleaning action");
            }
            _methodsPrepared = true;
            InvokeDeleteOfOldRecords();

            _log.Info("Entity cleaning action finished");
        }

        private void PrepareDeleteMethods(IList<Type> entityTypes)
        {
            foreach (var entityType in entityTypes)
            {
                PrepareDeleteMethods(entityType);
            }
        }

        private static void PrepareDeleteMethods(Type entityType)
        {
            if (_deleteMethodInfoCache.ContainsKey(entityType))
            {
                return;
            }

            // Types without SoftDeleteDaysAttribute are never cached, so they are never cleaned.
            if (!ModelRegistry.HasAttribute<SoftDeleteDaysAttribute>(entityType))
            {
                return;
            }

            var keepDaysAttribute = ModelRegistry.GetAttribute<SoftDeleteDaysAttribute>(entityType);

            var entityCleanerType = typeof(EntityCleaningAction);
            // Finds the private static generic method by name; MakeGenericMethod throws if
            // entityType does not meet its constraints.
            var deleteMethod = entityCleanerType.GetMethod(nameof(DeleteOldRecords), BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(entityType);

            var info = new DeleteInfo
            {
                KeepDays = keepDaysAttribute.Days,
                DeleteMethod = deleteMethod
            };

            _deleteMethodInfoCache.TryAdd(entityType, info);
        }

        private void InvokeDeleteOfOldRecords()
        {
            _log.Info("Start delete of entities");
            foreach (KeyValuePair<Type, DeleteInfo> deleteInfo in _deleteMethodInfoCache)
            {
                // Each type has its own try block, so a failure is logged and the remaining types
                // are still processed.
                try
                {
                    _log.Debug($"Start delete of entity {deleteInfo.Key.Name}");
                    var invoke = deleteInfo.Value;
                    // The scope supplies the three services that DeleteInfo.Invoke forwards to
                    // DeleteOldRecords.
                    _securityWorkScope.WorkElevatedIfAvailable<ITransactionUtility, ITransactionRepository, IRepositoryFactoryFacade>(
                        (transactionUtility, transactionRepository, repositoryFactory) =>
                            invoke.Invoke(transactionUtility, transactionRepository, repositoryFactory));
                    _log.Debug($"Delete of entity {deleteInfo.Key.Name} done");
                }
                catch (Exception e)
                {
                    _log.Error("Failed in delete of old records for entity: " + deleteInfo.Key.Name, e);
                }
                
            }
            _log.Info("Soft of entities done");
        }

        private static void DeleteOldRecords<T>(ITransactionUtility transactionUtility, 
            ITransactionRepository transactionRepository,
            IRepositoryFactoryFacade repositoryFactory,
            double keepDays) where T : class, IRepositoryObject, IValidatable<T>, ICopyable<T>
        {
            // Counts batches, not items; it is the page index for Skip.
            var batchSize = 0;
            var expression = GetDeleteExpression<T>(keepDays);

            // The query is materialised and reduced to IDs, so all matching IDs are held in memory
            // before any delete starts.
            var itemsToDelete = transactionRepository.Find(expression).ToList()
                .Select(dbItem => dbItem.ID).ToArray();
            
            //If there is no items to delete we are done
            if (!itemsToDelete.Any())
            {
                return;
            }

            var repo = repositoryFactory.GetModelRepository<T>();
            
            IEnumerable<Guid> batchToDelete;
            //Delete in batches 
            while ((batchToDelete = itemsToDelete.Skip(batchSize * 5000).Take(5000)).Any())
            {
                //To speed up delete we use the repository of T and use not the Facade since we know what repository p and T must be
                var items = batchToDelete.ToArray();
                // Each batch runs in its own transaction; an exception ends the loop, so later
                // batches are not attempted.
                transactionUtility.RunInTransaction(
                    () => items.ForEach(repo.Delete));
                batchSize = batchSize + 1;
            }
        }

        private static Expression<Func<T, bool>> GetDeleteExpression<T>(double keepDays)
            where T : class, IRepositoryObject, IValidatable<T>
        {
            // With keepDays 30, rows last modified more than 30 days before the current UTC time
            // match.
            var threshold = DateTime.UtcNow.Subtract(TimeSpan.FromDays(keepDays));

            // For FileReference, only files of type Log are deleted; every other type matches on
            // age alone.
            switch (typeof(T).Name)
            {
                case nameof(FileReference):
                    return dbItem => dbItem.ModifiedDate < threshold && (dbItem as FileReference).FileType == FileTypeEnum.Log;
                default:
                    return dbItem => dbItem.ModifiedDate < threshold;
            }
        }
        
        private class DeleteInfo
        {
            //This is the clean method
            public MethodInfo DeleteMethod;

            public int KeepDays;

            public void Invoke(
                ITransactionUtility transactionUtility,
                ITransactionRepository transactionRepository,
                IRepositoryFactoryFacade repositoryFactory)
            {
                // Null target because the method is static; the argument order must match the
                // DeleteOldRecords parameters.
                DeleteMethod.Invoke(null,
                   new object[] { transactionUtility, transactionRepository, repositoryFactory, KeepDays});
            }
        }
    }
}
