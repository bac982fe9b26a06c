/*
 * Provides selection-based reads, writes and table views for one model type, passing storage work
 * to a model repository and table building to a table repository. Before every repository call,
 * the text filter is turned into an expression through the expression builder, and selections are
 * addressed by id. Text sort orders apply in memory to the items a repository returns. Creating a
 * selection identifies a new Selection through the selection repository before the model
 * repository fills it for the type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.Features.Indexed;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Resource.Common
{
    public abstract class SelectionTableResource<T> : IGenericExtendedResource<T> where T : class, IValidatable<T>, IRepositoryObject
    {
        private readonly IModelRepository<T> _repository;
        private readonly IModelRepository<Selection> _selectionRepository;

        private readonly IExpressionBuilder _expressionBuilder;
        private readonly ISorter _sorter;
        private readonly ITableRepository<T> _tableRepository; 

        protected SelectionTableResource(IModelRepository<T> repository, IModelRepository<Selection> selectionRepository, ITableRepository<T> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
        {
            _repository = repository;
            _selectionRepository = selectionRepository;
            _expressionBuilder = expressionBuilder;
            _sorter = sorter;
            _tableRepository = tableRepository;
        }

        public List<T> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false)
        {
            return GetAllBySelection(id, filter, orderBy, appendPrivileges);
        }

        public List<T> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false)
        {
            // The builder's expression is passed on as returned; only the table methods convert it
            // to a typed lambda.
            System.Linq.Expressions.Expression expression = _expressionBuilder.FromFilter<T>(filter);

            var items = _repository.GetAllBySelection(id, expression, appendPrivileges);

            // Ordering happens on the returned items, after the selection and filter have been
            // applied by the repository.
            return (orderBy != null ? _sorter.OrderBy(items, orderBy) : items).ToList();
        }

        public int GetCountBySelection(Guid id, string filter = null)
        {
            System.Linq.Expressions.Expression expression = _expressionBuilder.FromFilter<T>(filter);

            var count = _repository.GetCountBySelection(id, expression);

            return count;
        }

        public SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false)
        {
            // The same filter string used for listing narrows the synthetic entity, which the
            // repository builds and this method returns unchanged.
            System.Linq.Expressions.Expression expression = _expressionBuilder.FromFilter<T>(filter);

            var callResult = _repository.GetSyntheticBySelection(id, expression, appendPrivileges);

            return callResult;
        }

        public void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null)
        {
            System.Linq.Expressions.Expression expression = _expressionBuilder.FromFilter<T>(filter);

            _repository.UpdateSelectionBySynthetic(item, id, expression);
        }

        public Table CreateTable(TableDefinition tableDefinition, string filter, int skip, int take, string sortColumn, bool orderAscending)
        {
            // The definition is stamped with this type's resource name before the table repository
            // sees it, replacing any value the caller set.
            tableDefinition.Type = ModelRegistry.LookupResourceFullName<T>(false);

            System.Linq.Expressions.Expression<Func<T, bool>> expression = null;

            // A null filter stays a null predicate without consulting the builder; otherwise the
            // builder's expression becomes a lambda cast to Expression<Func<T, bool>>, the form
            // the table repository takes.
            if (filter != null)
            {
                expression = (System.Linq.Expressions.Expression<Func<T, bool>>) _expressionBuilder.FromFilter<T>(filter).ToLambda<T>();
            }

            return _tableRepository.CreateTable(tableDefinition, expression, skip, take, sortColumn, orderAscending);
        }

        public Table CreateTableBySelection(TableDefinition tableDefinition, Guid selectionId, string filter, int skip, int take, string sortColumn,
            bool orderAscending)
        {
            tableDefinition.Type = ModelRegistry.LookupResourceFullName<T>(false);

            System.Linq.Expressions.Expression<Func<T, bool>> expression = null;

            if (filter != null)
            {
                expression = (System.Linq.Expressions.Expression<Func<T, bool>>) _expressionBuilder.FromFilter<T>(filter).ToLambda<T>();
            }

            // This repository call takes the selection id first, ahead of the table definition.
            return _tableRepository.CreateTableBySelection(selectionId, tableDefinition, expression, skip, take, sortColumn, orderAscending);
        }

        public Selection CreateSelectionByType(string filter = null)
        {
            Selection selection = new Selection();
            // The new Selection is identified through the selection repository first, so the model
            // repository receives an identified selection together with the filter for T.
            _selectionRepository.Identify(selection);
            return _repository.CreateSelectionByType(selection, _expressionBuilder.FromFilter<T>(filter));
        }

        public void DeleteBySelection(Guid id, string filter = null)
        {
            // The filter is built for T just as for reads, so one filter string narrows both a
            // listing and this call over the same selection.
            System.Linq.Expressions.Expression expression = _expressionBuilder.FromFilter<T>(filter);
            _repository.DeleteBySelection(id, expression);
        }

    }
}
