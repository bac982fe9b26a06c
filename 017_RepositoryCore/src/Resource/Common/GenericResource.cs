/*
 * Typed CRUD resource for one model type T that passes each call to IModelRepository<T>. Reads
 * turn the filter text into a predicate with the expression builder, compared in lower case, and
 * sort with the sorter only when orderBy is given. Add and Update both call Identify on the item
 * before it is stored. AddMany runs every add inside one transaction.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Domain.Repository;
using System.Linq.Expressions;
using Repository.Domain.Validation;
using System.Collections.Generic;
using System;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using System.Linq;

namespace Repository.Core.Resource.Common
{
    public class GenericResource<T> : IGenericResource<T>
        where T : class, IValidatable<T>, IRepositoryObject
    {
        private readonly IModelRepository<T> _repository;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly ISorter _sorter;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IReadAccessControlManager _readAccessControlManager;

        public Type ModelType
        {
            get { return typeof(T); }
        }

        public GenericResource(IModelRepository<T> repository,
            IExpressionBuilder expressionBuilder,
            ISorter sorter, ITransactionUtility transactionUtility, IReadAccessControlManager readAccessControlManager)
        {
            _repository = repository;
            _expressionBuilder = expressionBuilder;
            _sorter = sorter;
            _transactionUtility = transactionUtility;
            _readAccessControlManager = readAccessControlManager;
        }

        public T Get(Guid id, bool appendPrivileges = false)
        {
            return _repository.Get(id, appendPrivileges);
        }

        public List<T> GetAll(bool appendPrivileges = false, string filter = null, string orderBy = null)
        {
            // A null predicate, meaning no filter, is passed on as a null lambda instead of being
            // changed into one.
            var predicate = _expressionBuilder.FromFilter<T>(filter, CaseComparator.Lower);
            try
            {
                var objects = _repository.GetAll(predicate == null ? null : predicate.ToLambda<T>(), appendPrivileges);
                // Without orderBy, the objects come back in the order the repository returns them.
                return orderBy != null ? _sorter.OrderBy(objects, orderBy).ToList() : objects.ToList();

            }
            catch (NotSupportedException)
            {
                // When the query cannot be translated and the type's read-access mode is Error, the
                // type is switched to repository filtering and the query is retried once. In any
                // other mode the exception propagates.
                if (_readAccessControlManager.GetReadAccessControlMode(typeof(T)) == ReadAccessControlMode.Error)
                {
                    // The new mode is set through the manager and is not reset here, so it stays
                    // in effect for T after this call.
                    _readAccessControlManager.SetReadAccessControlMode(typeof(T), ReadAccessControlMode.RepositoryFiltering);
                    var objects = _repository.GetAll(predicate == null ? null : predicate.ToLambda<T>(), appendPrivileges);
                    return orderBy != null ? _sorter.OrderBy(objects, orderBy).ToList() : objects.ToList();
                }
                throw;
            }
        }

        public int GetCount(string filter = null)
        {
            var predicate = _expressionBuilder.FromFilter<T>(filter, CaseComparator.Lower);
            // Uses the same filter rules as GetAll, but a NotSupportedException here has no
            // fallback and simply propagates.
            return _repository.GetCount(predicate);
        }

        public T Add(T item, bool appendPrivileges = false)
        {
            //Identify on bulk import
            _repository.Identify(item);

            return _repository.Add(item, appendPrivileges);
        }

        public List<T> AddMany(List<T> items, bool appendPrivileges = false)
        {
            var result = new List<T>();

            // Each item goes through Add, so each one is identified first. The result list follows
            // the input order.
            _transactionUtility.RunInTransaction(() => items.ForEach(item => result.Add(Add(item, appendPrivileges))));

            return result;
        }

        public bool PreviewCreatePrivilege(T item)
        {
            return _repository.PreviewCreatePrivilege(item);
        }

        public T Update(Guid id, T item, bool appendPrivileges = false)
        {
            // Validation runs before Identify and Update, so any exception it throws stops the
            // update before the repository is called.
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
