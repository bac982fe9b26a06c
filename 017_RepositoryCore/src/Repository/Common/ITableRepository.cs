/*
 * Builds a Table for T from a TableDefinition, a predicate, skip/take paging and a sort column
 * with direction; the second method also takes a selection ID.
 */
using System;
using System.Linq.Expressions;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Common
{
    public interface ITableRepository<T>
    {
        Table CreateTable(TableDefinition tableDefinition, Expression<Func<T, bool>> filter, int skip, int take, string sortColumn, bool orderAscending);
        Table CreateTableBySelection(Guid selectionID, TableDefinition tableDefinition, Expression<Func<T, bool>> filter, int skip, int take, string sortColumn, bool orderAscending);
    }
}
