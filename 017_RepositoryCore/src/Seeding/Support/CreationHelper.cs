/*
 * Seeding helper that stores a model object only when no matching one is already stored, looking
 * first in the model repository and then in the transaction repository. The public add methods
 * differ in how they find the existing object: by ID or by predicate. AddOrUpdateById and
 * AddOrUpdate both hand off to InnerAddOrUpdate, which either runs an update action on the found
 * object or identifies and adds the new one. CreateServiceEntity builds a fresh entity tied to a
 * server node configuration without storing it.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Seeding.Support
{
    public class CreationHelper : ICreationHelper
    {
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly ITransactionRepository _transactionRepository;
        private readonly ITransactionUtility _transactionUtility;

        public CreationHelper(
            IRepositoryFactoryFacade repositoryFactory,
            ITransactionRepository transactionRepository,
            ITransactionUtility transactionUtility)
        {
            _repositoryFactory = repositoryFactory;
            _transactionRepository = transactionRepository;
            _transactionUtility = transactionUtility;
        }

        /// <summary>
        /// Adds the item only when neither repository holds an object with the same ID; an existing
        /// object is left untouched and no update is made.
        /// </summary>
        public void AddIfNotExistsById<T>(T item)
            where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new()
        {
            var repository = _repositoryFactory.GetModelRepository<T>();
            // The transaction repository is queried only when the model repository returns null.
            dynamic existingItem = repository.GetOrDefault(item.ID) ?? _transactionRepository.Single<T>(item.ID);
            if (existingItem == null)
            {
                // Identify runs only on the insert path, just before Add, so the stored item
                // carries its identity.
                item.Identify();
                repository.Add(item);
            }
        }

        /// <summary>
        /// Returns the stored object: either the existing one (updated when updateAction is given)
        /// or the newly added item.
        /// </summary>
        public T AddOrUpdateById<T>(T item, Action<T> updateAction = null)
            where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new()
        {
            dynamic existingItem = _repositoryFactory.GetModelRepository<T>().GetOrDefault(item.ID)
                                   ?? _transactionRepository.Single<T>(item.ID);
            return InnerAddOrUpdate(item, updateAction, existingItem);
        }

        /// <summary>
        /// Finds the existing object by predicate rather than by ID; with a null predicate, GetAll
        /// returns every T, so the fallback picks the first stored T.
        /// </summary>
        public T AddOrUpdate<T>(T item, Action<T> updateAction, Expression<Func<T, bool>> identifierDelegate = null)
            where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new()
        {
            dynamic existingItem = _repositoryFactory.GetModelRepository<T>().GetOrDefault(identifierDelegate)
                                   ?? GetAll(identifierDelegate).ToList().FirstOrDefault();
            return InnerAddOrUpdate(item, updateAction, existingItem);
        }

        /// <summary>
        /// When an object already exists and updateAction is null, that object is returned
        /// unchanged and the passed item is dropped; otherwise the result is whatever Update or Add
        /// returns.
        /// </summary>
        private T InnerAddOrUpdate<T>(T item, Action<T> updateAction, T existingItem)
            where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new()
        {
            var repository = _repositoryFactory.GetModelRepository<T>();
            if (existingItem != null)
            {
                if (updateAction != null)
                {
                    updateAction(existingItem);
                    return repository.Update(existingItem);
                }
                return existingItem;
            }

            item.Identify();
            return repository.Add(item);
        }

        private void Delete<T>(Guid id)
            where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new()
        {
            if (_transactionUtility.IsInTransaction)
            {
                _transactionUtility.RunInSeparateTransaction(() => _transactionUtility.QueueDelete<T>(id));
                return;
            }
            _transactionUtility.RunInTransaction(() => _transactionUtility.QueueDelete<T>(id));
        }

        /// <summary>
        /// A null predicate yields every T from the transaction repository; otherwise Find applies
        /// it.
        /// </summary>
        private IQueryable<T> GetAll<T>(Expression<Func<T, bool>> identifierDelegate = null)
            where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new()
        {
            if (identifierDelegate != null)
            {
                return _transactionRepository.Find(identifierDelegate);
            }
            return _transactionRepository.All<T>();
        }

        public T CreateServiceEntity<T>(ServerNodeConfiguration configuration)
            where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new()
        {
            return CreateServiceEntity<T>(configuration, null);
        }

        /// <summary>
        /// Nothing is stored here. Init(false) runs first, then the model repository sets the
        /// identity, then ServerNodeConfiguration is assigned through dynamic, which throws at
        /// runtime if T has no such property. The custom action runs last, so it can override any
        /// of these values.
        /// </summary>
        public T CreateServiceEntity<T>(ServerNodeConfiguration configuration, Action<T> customInitializationAction)
            where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new()
        {
            var entity = new T();
            entity.Init(false);
            _repositoryFactory.GetModelRepository<T>().Identify(entity);
            ((dynamic)entity).ServerNodeConfiguration = configuration;
            if (customInitializationAction != null)
            {
                customInitializationAction(entity);
            }
            return entity;
        }
    }
}
