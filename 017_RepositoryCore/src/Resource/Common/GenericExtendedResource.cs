/*
 * Exposes selection-based operations for one model type T by turning a text filter into an
 * expression and handing it to a repository. Each method first runs the filter through the
 * expression builder with lower-case comparison and then delegates. List, count, synthetic-view,
 * update and delete calls go to the model repository, and table calls go to the table repository.
 * New selections are identified through the selection repository before the model repository
 * receives them. The class keeps no state beyond its five injected collaborators, so its methods
 * can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Resource.Common
{
    /// <summary>
    /// Binds the repository calls for T to string filters and sort orders. T must be a validatable
    /// repository object so the model and table repositories can be typed on it.
    /// </summary>
    public class GenericExtendedResource<T> : IGenericExtendedResource<T> where T : class, IValidatable<T>, IRepositoryObject
    {
        private readonly IModelRepository<T> _repository;
        private readonly IModelRepository<Selection> _selectionRepository;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly ISorter _sorter;

        private readonly ITableRepository<T> _tableRepository;

        public GenericExtendedResource(IModelRepository<T> repository, IModelRepository<Selection> selectionRepository, IExpressionBuilder expressionBuilder, ISorter sorter, ITableRepository<T> tableRepository)
        {
            _repository = repository;
            _selectionRepository = selectionRepository;
            _expressionBuilder = expressionBuilder;
            _sorter = sorter;
            _tableRepository = tableRepository;
        }

        #region IGenericExtendedResource<T> Members

        /// <summary>
        /// Returns T itself, so a caller holding only the interface can tell which model this
        /// instance serves.
        /// </summary>
        public Type ModelType
        {
            get { return typeof(T); }
        }

        public List<T> GetAllBySelection(Guid id, bool appendPrivileges = false, string filter = null, string orderBy = null)
        {
            // The filter is passed to the builder even when null. Ordering is applied after the
            // repository returns the filtered selection, and only when orderBy is given. ToList
            // then materializes the result either way.
            var filterExpression = _expressionBuilder.FromFilter<T>(filter, CaseComparator.Lower);
            var objSelection = _repository.GetAllBySelection(id, filterExpression, appendPrivileges);

            return (orderBy != null ? _sorter.OrderBy(objSelection, orderBy) : objSelection).ToList();
        }

        public int GetCountBySelection(Guid id, string filter = null)
        {
            var filterExpression = _expressionBuilder.FromFilter<T>(filter, CaseComparator.Lower);
            return _repository.GetCountBySelection(id, filterExpression);
        }

        public SyntheticEntity GetSyntheticBySelection(Guid id, bool appendPrivileges = false, string filter = null)
        {
            var filterExpression = _expressionBuilder.FromFilter<T>(filter, CaseComparator.Lower);
            return _repository.GetSyntheticBySelection(id, filterExpression, appendPrivileges);
        }

        public void UpdateSelectionBySynthetic(Guid id, SyntheticRootEntity item, string filter = null)
        {
            var filterExpression = _expressionBuilder.FromFilter<T>(filter, CaseComparator.Lower);
            // The repository takes the item before the ID, the reverse of this method's parameter
            // order.
            _repository.UpdateSelectionBySynthetic(item, id, filterExpression);
        }

        public Table CreateTable(TableDefinition tableDefinition, string filter, int skip, int take,string sortColumn, bool orderAscending)
        {
            // Overwrites the Type of the caller's table definition with the registered full
            // resource name of T, so the passed object is changed.
            tableDefinition.Type = ModelRegistry.LookupResourceFullName<T>(false);

            Expression<Func<T, bool>> filterExpression = null;
            // A null filter leaves the expression null instead of calling the builder, unlike the
            // selection methods. The builder's output is wrapped by ToLambda and cast to the typed
            // predicate the table repository takes.
            if (filter != null)
            {
                filterExpression =
                    (Expression<Func<T, bool>>)
                        ExpressionBuilder.ToLambda<T>(_expressionBuilder.FromFilter<T>(filter, CaseComparator.Lower));
            }

            return _tableRepository.CreateTable(tableDefinition, filterExpression, skip, take, sortColumn, orderAscending);
        }

        public Table CreateTableBySelection(Guid selectionID, TableDefinition tableDefinition, string filter, int skip, int take, string sortColumn, bool orderAscending)
        {
            // Same steps as CreateTable, but the table repository is asked for the rows of the
            // given selection ID.
            tableDefinition.Type = ModelRegistry.LookupResourceFullName<T>(false);

            Expression<Func<T, bool>> filterExpression = null;
            if (filter != null)
            {
                filterExpression =
                    (Expression<Func<T, bool>>)
                        ExpressionBuilder.ToLambda<T>(_expressionBuilder.FromFilter<T>(filter, CaseComparator.Lower));
            }

            return _tableRepository.CreateTableBySelection(selectionID, tableDefinition, filterExpression, skip, take, sortColumn, orderAscending);
        }

        public Selection CreateSelectionByType(string filter = null)
        {
            var selection = new Selection();
            // The new selection gets its identity from the selection repository first. Only then
            // is it handed, with the filter expression, to the model repository, whose return
            // value is the result.
            _selectionRepository.Identify(selection);

            return _repository.CreateSelectionByType(selection, _expressionBuilder.FromFilter<T>(filter, CaseComparator.Lower));
        }

        public void DeleteBySelection(Guid id, string filter = null)
        {
            var filterExpression = _expressionBuilder.FromFilter<T>(filter, CaseComparator.Lower);
            // The filter narrows which objects of the selection the repository deletes.
            _repository.DeleteBySelection(id, filterExpression);
        }

        #endregion
    }
}
