/*
 * Lets callers read, tabulate and update repository objects when the model type is known only at
 * runtime, by forwarding each call to a typed repository resolved from an Autofac lifetime scope.
 * Get, GetAll and Update calls go through GetModelRepository, which resolves IModelRepository<T>
 * once per type, caches it and calls it through dynamic binding. Table calls close
 * CreateTableGeneric or CreateTableBySelectionGeneric over the model type by reflection, cache
 * that method per type and invoke it. Those generic methods resolve ITableRepository<T> and turn
 * the untyped filter into a typed lambda.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Autofac;
using Repository.Core.Expressions;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Repository.Common
{
    internal class DynamicModelRepository : IDynamicModelRepository
    {
        private readonly ILifetimeScope _lifetimeScope;
        /// <summary>
        /// Repositories keyed by model type; an entry seeded by the second constructor is used as
        /// given and never resolved from the scope.
        /// </summary>
        private readonly ConcurrentDictionary<Type, IModelRepository> _modelRepositories = new ConcurrentDictionary<Type, IModelRepository>();
        /// <summary>
        /// Closed generic methods per model type, so GetMethod and MakeGenericMethod run at most
        /// once per type after the first stored value.
        /// </summary>
        private readonly ConcurrentDictionary<Type, MethodInfo> _createTableGenericMethods = new ConcurrentDictionary<Type, MethodInfo>();
        private readonly ConcurrentDictionary<Type, MethodInfo> _createTableBySelectionGenericMethodInfos = new ConcurrentDictionary<Type, MethodInfo>();

        public DynamicModelRepository(ILifetimeScope lifetimeScope)
        {
            _lifetimeScope = lifetimeScope;
        }

        /// <summary>
        /// Pre-registers one repository for modelType; any other type is still resolved lazily on
        /// first use.
        /// </summary>
        public DynamicModelRepository(ILifetimeScope lifetimeScope, Type modelType, IModelRepository modelRepository)
        {
            _lifetimeScope = lifetimeScope;
            _modelRepositories[modelType] = modelRepository;
        }

        /// <summary>
        /// Returns dynamic so the member calls in Get, GetAll and Update bind at runtime against
        /// the resolved object's actual type. Under concurrent first access the factory can run
        /// more than once, but only one stored value is returned to all callers.
        /// </summary>
        private dynamic GetModelRepository(Type modelType)
        {
            return _modelRepositories.GetOrAdd(modelType, (repository) =>
            {
                // For a model type X this resolves IModelRepository<X>; Autofac throws if no such
                // service is registered.
                return (IModelRepository)_lifetimeScope.Resolve(typeof(IModelRepository<>).MakeGenericType(modelType));
            });
        }

        #region Get

        public IRepositoryObject Get(Type modelType, Guid id, bool appendPrivileges = false)
        {
            return GetModelRepository(modelType).Get(id, appendPrivileges);
        }

        public IRepositoryObject GetOrDefault(Type modelType, Guid id)
        {
            return GetModelRepository(modelType).GetOrDefault(id);
        }

        public IEnumerable<IRepositoryObject> GetAll(Type modelType, Expression expression = null, bool appendPrivileges = false)
        {
            return GetAllGeneric<IRepositoryObject>(modelType, expression, appendPrivileges);
        }

        public IEnumerable<T> GetAllGeneric<T>(Type modelType, Expression expression = null, bool appendPrivileges = false) where T : IRepositoryObject
        {
            // The dynamic result is treated as a plain sequence and cast lazily, so an element
            // that is not a T fails only when enumerated.
            return ((IEnumerable)GetModelRepository(modelType).GetAll(expression, appendPrivileges)).Cast<T>();
        }

        public IEnumerable<IRepositoryObject> GetAllBySelection(Type modelType, Guid selectionId, Expression expression = null, bool appendPrivileges = false)
        {
            return GetAllBySelectionGeneric<IRepositoryObject>(modelType, selectionId, expression, appendPrivileges);
        }

        public IEnumerable<T> GetAllBySelectionGeneric<T>(Type modelType, Guid selectionId, Expression expression = null, bool appendPrivileges = false) where T : IRepositoryObject
        {
            return ((IEnumerable)GetModelRepository(modelType).GetAllBySelection(selectionId, expression, appendPrivileges)).Cast<T>();
        }

        #endregion

        #region Table

        public Table CreateTable(Type modelType, TableDefinition tableDefinition, Expression filter, int skip, int take, string sortColumn, bool orderAscending)
        {
            // The argument array must match CreateTableGeneric's parameter order exactly. An
            // exception thrown inside it reaches the caller wrapped in a
            // TargetInvocationException.
            return (Table)_createTableGenericMethods.GetOrAdd(modelType, GetType().GetMethod("CreateTableGeneric")
                .MakeGenericMethod(modelType)).Invoke(this, new object[] { tableDefinition, filter, skip, take, sortColumn, orderAscending });
        }

        public Table CreateTableGeneric<T>(TableDefinition tableDefinition, Expression filter, int skip, int take, string sortColumn, bool orderAscending) 
            where T : class, ICopyable<T>, Domain.Validation.IValidatable<T>, IRepositoryObject, new()
        {
            var tableRepository = _lifetimeScope.Resolve<ITableRepository<T>>();
            // A null filter is passed on as a null lambda instead of being converted.
            Expression<Func<T, bool>> filterLambda = filter != null? (Expression<Func<T, bool>>)ExpressionBuilder.ToLambda<T>(filter) : null;
            return tableRepository.CreateTable(tableDefinition, filterLambda, skip, take, sortColumn, orderAscending);
        }

        public Table CreateTableBySelection(Type modelType, Guid selectionId, TableDefinition tableDefinition, Expression filter, int skip, int take, string sortColumn, bool orderAscending)
        {
            // Same reflective dispatch as CreateTable, with selectionId placed first to match
            // CreateTableBySelectionGeneric.
            return (Table)_createTableBySelectionGenericMethodInfos.GetOrAdd(modelType, GetType().GetMethod("CreateTableBySelectionGeneric")
                .MakeGenericMethod(modelType)).Invoke(this, new object[] { selectionId, tableDefinition, filter, skip, take, sortColumn, orderAscending });
        }

        public Table CreateTableBySelectionGeneric<T>(Guid selectionId, TableDefinition tableDefinition, Expression filter, int skip, int take, string sortColumn, bool orderAscending)
        {
            var tableRepository = _lifetimeScope.Resolve<ITableRepository<T>>();
            Expression<Func<T, bool>> filterLambda = filter != null ? (Expression<Func<T, bool>>)ExpressionBuilder.ToLambda<T>(filter) : null;
            return tableRepository.CreateTableBySelection(selectionId, tableDefinition, filterLambda, skip, take, sortColumn, orderAscending);
        }

        #endregion

        #region Update

        public IRepositoryObject Update(Type modelType, IRepositoryObject item)
        {
            // The second argument is fixed to false for every update made through this class.
            return GetModelRepository(modelType).Update(item, false);
        }

        #endregion
    }
}
