/*
 * Exposes create, read, update and delete for one model type by passing each call to an
 * IModelRepository. Reads turn the text filter into an expression, hand it to the repository and
 * sort only what comes back, so the order string never reaches the repository. Writes have
 * identity assigned before the item is persisted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Core.Resource.Common;

namespace Repository.Core.Resource.Common
{
    public abstract class CrudResource<T> : ICrudResource<T>
        where T : class, IValidatable<T>, IRepositoryObject
    {
        private readonly IModelRepository<T> _repository;

        private readonly IExpressionBuilder _expressionBuilder;
        private readonly ISorter _sorter;

        protected CrudResource(IModelRepository<T> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
        {
            _repository = repository;
            _expressionBuilder = expressionBuilder;
            _sorter = sorter;
        }

        public T Get(Guid id, bool appendPrivileges = false)
        {
            return _repository.Get(id, appendPrivileges);
        }

        /// <summary>
        /// Returns exactly what GetAll returns; nothing is condensed at this level.
        /// </summary>
        public List<T> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false)
        {
            return GetAll(filter, orderBy, appendPrivileges);
        }

        public List<T> GetAll( string filter = null, string orderBy = null, bool appendPrivileges = false)
        {
            // The null-conditional leaves the expression null when the builder yields none, so the
            // repository gets no predicate instead of a call on null.
            Expression expression = _expressionBuilder.FromFilter<T>(filter)?.ToLambda<T>();

            var items = _repository.GetAll(expression, appendPrivileges);

            return (orderBy != null ? _sorter.OrderBy(items, orderBy) : items).ToList();
        }

        public int GetCount(string filter = null)
        {
            // Unlike GetAll, the builder's expression goes to the repository as returned, without
            // conversion to a lambda.
            Expression expression = _expressionBuilder.FromFilter<T>(filter);

            var count = _repository.GetCount(expression);

            return count;
        }

        public T Add(T item, bool appendPrivileges = false)
        {
            _repository.Identify(item);
            return _repository.Add(item, appendPrivileges);
        }

        public List<T> AddMany(List<T> items, bool appendPrivileges = false)
        {
            // Select is lazy, so Identify runs on each item only as the repository enumerates the
            // sequence, and it is called on the item itself rather than through the repository as
            // in Add.
            return _repository.AddMany(items.Select(x =>
            {
                x.Identify();
                return x;
            }), appendPrivileges).ToList();
        }
        public bool PreviewCreatePrivilege(T item)
        {
            return _repository.PreviewCreatePrivilege(item);
        }

        public List<string> PreviewPrivileges(T item, long privilegesFilter = 4294967295L)
        {
            return _repository.PreviewPrivileges(item, privilegesFilter);
        }

        public T Update(T item, Guid id, bool appendPrivileges = false)
        {
            // A body whose non-empty ID differs from the route id is rejected; otherwise the route
            // id is copied onto the item, so the update targets id.
            ResourceInputValidation.ValidateUpdate(id, item);
            
            _repository.Identify(item);
            return _repository.Update(item, appendPrivileges);
        }

        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }

    }
}
