/*
 * Serves lists and paged tables for a base model type by querying every concrete type the model
 * registry relates to TBase and merging the results. The builder is given each related type in
 * turn, so filters are rebuilt per type, and text sort orders apply in memory to the combined
 * list. Table requests map the sort column to its database path once and let a caller-supplied
 * provider build one table per type. Their rows go under a single header, and when more than one
 * type returned rows, the merged rows are re-sorted by reflection over the cell values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Util;

namespace Repository.Core.Resource.Common
{
    public abstract class SelectionTableBaseResource<TBase> : ISelectionTableBaseResource<TBase>
        where TBase : class, IBaseObject, IRepositoryObject
    {
        private readonly IDynamicModelRepository _dynamicModelRepository;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly ISorter _sorter;
        private readonly IModelRepository<TableDefinition> _tableDefinitionRepository;

        protected SelectionTableBaseResource(IDynamicModelRepository dynamicModelRepository,
            IModelRepository<TableDefinition> tableDefinitionRepository,
            IExpressionBuilder expressionBuilder, ISorter sorter)
        {
            _dynamicModelRepository = dynamicModelRepository;
            _expressionBuilder = expressionBuilder;
            _sorter = sorter;
            _tableDefinitionRepository = tableDefinitionRepository;
        }

        public List<TBase> GetAllAsCondensed(string filter = null, string orderBy = null,
            bool appendPrivileges = false)
        {
            return GetAll(filter, orderBy, appendPrivileges);
        }

        public List<TBase> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false)
        {
            var items = new List<TBase>();
            // Each concrete type is queried with its own expression, and the results are
            // concatenated in registry order before any sorting.
            ModelRegistry.LookUpBaseObjectRelations(typeof(TBase)).ForEach(relationType =>
            {
                var expression = _expressionBuilder.FromFilter(relationType, filter);
                items.AddRange(_dynamicModelRepository.GetAllGeneric<TBase>(relationType, expression,
                    appendPrivileges));
            });

            // Sorting covers the combined list, so items from different concrete types interleave
            // by the sort key.
            return (orderBy != null ? _sorter.OrderBy(items, orderBy).ToList() : items).ToList();
        }

        public List<TBase> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null,
            bool appendPrivileges = false)
        {
            return GetAllBySelection(id, filter, orderBy, appendPrivileges);
        }

        public List<TBase> GetAllBySelection(Guid id, string filter = null, string orderBy = null,
            bool appendPrivileges = false)
        {
            var items = new List<TBase>();
            ModelRegistry.LookUpBaseObjectRelations(typeof(TBase)).ForEach(relationType =>
            {
                var expression = _expressionBuilder.FromFilter(relationType, filter);
                items.AddRange(_dynamicModelRepository.GetAllBySelectionGeneric<TBase>(relationType, id, expression,
                    appendPrivileges));
            });

            return (orderBy != null ? _sorter.OrderBy(items, orderBy).ToList() : items).ToList();
        }

        public Table CreateTable(TableDefinition tableDefinition, string filter, int skip, int take,
            string sortColumn, bool orderAscending)
        {
            // Skip and take are applied inside each per-type query, so with take 10 and two
            // related types the merged table can hold up to 20 rows.
            return CreateTable(tableDefinition, sortColumn, orderAscending, (relationType, tableDef, sortCol) =>
                _dynamicModelRepository.CreateTable(relationType, tableDef,
                    _expressionBuilder.FromFilter(relationType, filter), skip, take, sortCol, orderAscending));
        }

        public Table CreateTableBySelection(TableDefinition tableDefinition, Guid selectionId, string filter,
            int skip, int take, string sortColumn, bool orderAscending)
        {
            return CreateTable(tableDefinition, sortColumn, orderAscending, (relationType, tableDef, sortCol) =>
                _dynamicModelRepository.CreateTableBySelection(relationType, selectionId, tableDef,
                    _expressionBuilder.FromFilter(relationType, filter), skip, take, sortCol, orderAscending));
        }

        private Table CreateTable(TableDefinition tableDefinition, string sortColumn, bool orderAscending,
            Func<Type, TableDefinition, string, Table> tableProvider)
        {
            // The caller's name is kept because SortTable falls back to it when the translated
            // database path matches no column of the merged table.
            var orgSortColumn = sortColumn;
            if (sortColumn != null)
                sortColumn = GetDbColumnName(sortColumn);

            _tableDefinitionRepository.Identify(tableDefinition);

            var aggregatedTable = TableUtil.CreateTable(tableDefinition.ID);

            // Records every related resource name joined by comma and space, so two types give "A,
            // B"; Aggregate without a seed throws when TBase has no related types.
            tableDefinition.Type = ModelRegistry.LookUpBaseObjectRelations(typeof(TBase))
                .Select(x => ModelRegistry.LookupResourceFullName(x, false)).Aggregate((x, y) => $"{x}, {y}");

            var tableCount = 0;

            ModelRegistry.LookUpBaseObjectRelations(typeof(TBase)).ForEach(relation =>
            {
                var generatedTable = tableProvider(relation, tableDefinition, sortColumn);

                // The first table that reports columns defines the header; later column names are
                // not compared, and their rows are appended as they are.
                if (aggregatedTable.ColumnNames.Count <= 0)
                    aggregatedTable.ColumnNames = generatedTable.ColumnNames;

                // Tables without rows add nothing and do not count toward tableCount.
                if (generatedTable.Rows.Count <= 0) return;

                ++tableCount;
                aggregatedTable.Rows.AddRange(generatedTable.Rows);
            });

            // Each provider sorts its own rows, so a single contributing table is already in
            // order; with two or more, the concatenation is ordered only within each block and
            // needs a merged sort.
            if (sortColumn != null && tableCount > 1)
                aggregatedTable = SortTable(aggregatedTable, sortColumn, orgSortColumn, orderAscending);

            return aggregatedTable;
        }

        private static Table SortTable(Table table, string sortColumn, string orgSortColumn, bool orderAscending)
        {
            int columnId;

            // The translated name is tried first and the caller's name second; if neither
            // resolves, the rows keep their concatenated order.
            if (!ColumnExists(table, sortColumn))
            {
                if (!ColumnExists(table, orgSortColumn))
                    return table;

                sortColumn = orgSortColumn;
            }

            if (table.Rows.Count == 0)
                return table;

            string sortPath = null;
            string columnName;
            // Splitting at most once keeps the remainder as a nested path: "Owner.User.Name" gives
            // column "Owner" and sort path "User.Name".
            if (sortColumn.Contains("."))
            {
                var splitted = sortColumn.Split(new[] {'.'}, 2, StringSplitOptions.RemoveEmptyEntries);
                columnName = splitted[0];
                columnId = GetIndex(table.ColumnNames, columnName);
                sortPath = splitted[1];
            }
            else
            {
                columnName = sortColumn;
                columnId = GetIndex(table.ColumnNames, columnName);
            }

            // Descending order reuses the same comparison with the two rows swapped.
            if (orderAscending)
                table.Rows.Sort((t1, t2) => SortObjectList(t1, t2, columnId, sortPath));
            else
                table.Rows.Sort((t1, t2) => SortObjectList(t2, t1, columnId, sortPath));
            return table;
        }

        private static int SortObjectList(List<object> t1, List<object> t2, int columnId, string sortPath)
        {
            // Without a path the cells are compared directly, through IComparable when both
            // implement it and otherwise by their ToString text in the current culture.
            if (string.IsNullOrEmpty(sortPath))
            {
                if (t1[columnId] is IComparable && t2[columnId] is IComparable)
                {
                    var val = (IComparable) t1[columnId];
                    var comp = (IComparable) t2[columnId];
                    return val.CompareTo(comp);
                }
                return string.Compare(t1[columnId].ToString(), t2[columnId].ToString(), StringComparison.CurrentCulture);
            }
            var path = sortPath.Split(new[] {'.'}, StringSplitOptions.RemoveEmptyEntries);

            // One-element arrays serve as mutable holders read by the Select lambda. Because
            // Select is lazy, each segment is resolved on the value the previous segment produced,
            // so for "User.Name" Name is looked up on the User value, not on the cell.
            var firstValue = new[] {t1[columnId]};
            var secondValue = new[] {t2[columnId]};

            // Names match ignoring case, and First throws when a segment is not a property of the
            // current value's runtime type.
            foreach (var propertyInfo in path.Select(entry =>
                Tuple.Create(firstValue[0].GetType().GetProperties().First(prop => string.Equals(prop.Name, entry, StringComparison.OrdinalIgnoreCase)),
                    secondValue[0].GetType().GetProperties().First(prop => string.Equals(prop.Name, entry, StringComparison.OrdinalIgnoreCase)))))
            {
                firstValue[0] = propertyInfo.Item1.GetValue(firstValue[0], null);
                secondValue[0] = propertyInfo.Item2.GetValue(secondValue[0], null);
            }

            if (firstValue[0] is IComparable && secondValue[0] is IComparable)
            {
                var val = (IComparable) firstValue[0];
                var comp = (IComparable) secondValue[0];
                return val.CompareTo(comp);
            }

            return string.Compare(firstValue[0].ToString(), secondValue[0].ToString(), StringComparison.CurrentCulture);
        }

        private static bool ColumnExists(Table table, string sortColumn)
        {
            string columnName;
            var propertyName = string.Empty;
            // Only the first two segments are read, so for "Owner.User.Name" just the presence of
            // User is checked.
            if (sortColumn.Contains("."))
            {
                columnName = sortColumn.Split(new[] {'.'})[0];
                propertyName = sortColumn.Split(new[] {'.'})[1];
            }
            else
            {
                columnName = sortColumn;
            }

            if (!table.ColumnNames.Any(s => string.Equals(s, columnName, StringComparison.CurrentCultureIgnoreCase)))
                return false;

            if (string.IsNullOrEmpty(propertyName))
            {
                return true;
            }

            var columnIndex = GetIndex(table.ColumnNames, columnName);
            // The nested property is checked on the runtime type of the first row's value, so a
            // table without rows reports any dotted column as missing.
            return table.Rows.Count > 0 && table.Rows[0][columnIndex].GetType().GetProperties()
                       .Any(prop => string.Equals(prop.Name, propertyName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Translates a dotted property path into a database column path by walking model types,
        /// starting from the first type related to TBase; that First requires at least one
        /// relation.
        /// </summary>
        private static string GetDbColumnName(string propertyName)
        {
            var dbColumnPath = string.Empty;
            var properties = propertyName.Split('.');

            var currentType = ModelRegistry.LookUpBaseObjectRelations(typeof(TBase)).First();

            foreach (var property in properties)
            {
                // Segments are mapped through the registry only while the current type is a known
                // model type; otherwise the segment is copied as given.
                var dbColumn = (currentType != null) && ModelRegistry.IsModelType(currentType)
                    ? ModelRegistry.LookupPropertyName(currentType, property)
                    : property;

                dbColumnPath += (dbColumnPath.Length > 0 ? "." : string.Empty) + dbColumn;

                // The next type is found from the mapped name, through ReflectionSupport for
                // interfaces and Type.GetProperty otherwise.
                var property2 = currentType == null
                    ? null
                    : currentType.IsInterface
                        ? ReflectionSupport.GetProperty(currentType, dbColumn)
                        : currentType.GetProperty(dbColumn);

                // Once a segment cannot be resolved, currentType stays null and every later
                // segment is appended unmapped, so in "A.B.C" with no property B, C is kept as
                // written.
                if (property2 == null)
                {
                    currentType = null;
                }
                else
                {
                    currentType = property2.PropertyType;
                }
            }

            return dbColumnPath;
        }

        /// <summary>
        /// Gives the zero-based position of the first case-insensitive match, or the column count
        /// when none matches; both callers first confirm the column through ColumnExists.
        /// </summary>
        private static int GetIndex(IEnumerable<string> columns, string columnName)
        {
            return columns.TakeWhile(column => !string.Equals(column, columnName, StringComparison.CurrentCultureIgnoreCase)).Count();
        }
    }
}
