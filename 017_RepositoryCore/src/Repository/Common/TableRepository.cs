/*
 * Builds a table of rows from repository objects of type T, laid out by a table definition. Each
 * column is first compiled into a value function that takes one object and returns one cell.
 * Objects are then fetched either through a filtered repository query or through a stored
 * selection, and each object becomes one row of cells. Sorting and paging run in the database
 * query when the sort column resolves to one mapped property that is not a string array. Otherwise
 * rows are filled first, then sorted, skipped and taken in memory. List, count and min/max columns
 * reach related objects through the collector, and list columns recurse to build nested
 * sub-tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Repository.Lookup;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Util;
using Repository.Domain.Validation;
using Repository.Localization;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Garvovex.Sense.Logging;
using Repository.Core.Validation;

namespace Repository.Core.Repository.Common
{
    /// <summary>
    /// Repository for creating tables.
    /// </summary>
    /// <typeparam name="T">Type of model</typeparam>
    internal class TableRepository<T> : ITableRepository<T> where T : class, ICopyable<T>, IValidatable<T>, IRepositoryObject, new()
    {
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly ICollector<T> _collector;
        private readonly IModelRepository<T> _repository;
        /// <summary>
        /// Logger for this class under the repository facility; BuildTable uses it only to report
        /// failures while sorting rows in memory.
        /// </summary>
        private readonly IQSLog _systemLog;
        /// <summary>
        /// Read when list columns are built, to choose how "customProperties" sub-tables are
        /// filled.
        /// </summary>
        private readonly INodeConfig _nodeConfig;

        public TableRepository(IExpressionBuilder expressionBuilder, ICollector<T> collector, IModelRepository<T> repository, IQSLogManager logManager, INodeConfig nodeConfig)
        {
            _expressionBuilder = expressionBuilder;
            _collector = collector;
            _repository = repository;
            // GetType() returns the closed runtime type, so log entries name the concrete
            // TableRepository<T> in use.
            _systemLog = logManager.GetLogger(Facility.Repository, GetType());
            _nodeConfig = nodeConfig;
        }

        /// <summary>
        /// Creates a table.
        /// </summary>
        /// <param name="tableDefinition">Definition of the table</param>
        /// <param name="skip">Number of rows to skip, default is none</param>
        /// <param name="take">Number of rows to take</param>
        /// <param name="sortColumn">Sort column</param>
        /// <param name="orderAscending">Order sort column ascending</param>
        /// <returns>Table that was created</returns>
        public Table CreateTable(TableDefinition tableDefinition, Expression<Func<T, bool>> filter, int skip, int take, string sortColumn, bool orderAscending)
        {
            // Guid.Empty tells BuildTable to fetch through the filtered query rather than through
            // a selection.
            return this.BuildTable(tableDefinition, Guid.Empty, filter, skip, take, sortColumn, orderAscending);
        }

        public Table CreateTableBySelection(Guid selectionID, TableDefinition tableDefinition, Expression<Func<T, bool>> filter, int skip, int take, string sortColumn,
            bool orderAscending)
        {
            // A non-empty selection ID makes BuildTable fetch through GetAllBySelection and sort
            // the fetched objects in memory.
            return this.BuildTable(tableDefinition, selectionID, filter, skip, take, sortColumn, orderAscending);
        }

        /// <summary>
        /// Applies IQuerable ordering
        /// </summary>
        public IQueryable<T> ApplyOrdering<TKey>(IQueryable<T> q, IEnumerable<PropertyInfo> properties, bool orderAscending)
        {
            // Chains the properties into one member access, so [Owner, Name] gives p =>
            // p.Owner.Name; TKey must equal the last property's type or Expression.Lambda throws.
            // The method must stay public because BuildTable finds it with
            // GetMethod("ApplyOrdering"), which searches public members only.
            var parameter = Expression.Parameter(typeof(T));
            var finalProperty = properties.Aggregate<PropertyInfo, Expression>(parameter, Expression.Property);

            var sortByExpression = Expression.Lambda<Func<T, TKey>>(finalProperty, parameter);
            return orderAscending ? q.OrderBy(sortByExpression) : q.OrderByDescending(sortByExpression);
        }
        
        /// <summary>
        /// Builds the table.
        /// </summary>
        /// <param name="tableDefinition">Definition of the table</param>
        /// <param name="skip">Number of rows to skip</param>
        /// <param name="take">Number of rows to take</param>
        /// <returns>Table that is built</returns>
        private Table BuildTable(TableDefinition tableDefinition, Guid selectionID, Expression<Func<T, bool>> filter, int skip, int take, string sortColumn, bool orderAscending)
        {
            // Stays true when there is no sort column, so paging is then applied to the fetched
            // objects before rows are built.
            var isDbSortable = true;
            var table = TableUtil.CreateTable(tableDefinition);
            // Holds one function per column, in column order; each row's cells follow this order,
            // which must match the table's column names.
            var propertyToValueFunctions = this.GetTableColumnValueFunctions(typeof(T), tableDefinition.Columns);
            List<PropertyInfo> sortProperties = null;

            // GetTableColumnValueFunctions has already thrown on any invalid column, so reaching
            // here means the definition has no columns at all.
            if (propertyToValueFunctions.Count == 0)
                throw new ValidationFailedException(new BrokenRule(tableDefinition, () => QRS.repository_core_repository_common_modelrepository_buildtable_tabledefinition_contains_no_columns));

            //Set a typical sort stuff if not set.
            if (sortColumn == null)
            {
                // Paging needs a stable order, so the first column's lowercased name becomes the
                // sort column; for example skip=20, take=10 and a first column "Name" sort on
                // "name", which GetSortPropertyList matches case-insensitively.
                if(skip > 0 || take > 0)
                {
                    sortColumn = tableDefinition.Columns[0].Name.ToLowerInvariant();
                }
            }

            if (sortColumn != null)
            {
                // ToList evaluates the lazy sequence once, which matters because its lambda moves
                // through a captured type variable; a second enumeration would start from the last
                // type reached instead of T.
                sortProperties = GetSortPropertyList(sortColumn).ToList();
                // Only a single segment naming an existing, mapped, non-string[] property sorts in
                // the database; a dotted path such as "owner.name" yields two properties, and an
                // unknown name yields null, so both sort in memory.
                isDbSortable = sortProperties.Count == 1 && IsPropertyDbSortable(sortProperties.Last());
            }

            // A Qri64 column needs each object's privileges, so the repository is asked to load
            // them.
            var hasPrivilegesColumn = tableDefinition.Columns.Any(f => f.ColumnType == ColumnTypeEnum.Qri64);
            // The query path sets no row limit and customises the query with up to five distinct
            // navigation includes from the columns, plus database ordering when allowed; the
            // selection path gets the filter only.
            IEnumerable<T> items = selectionID == Guid.Empty 
                    ? _repository.InnerGetAll(filter, hasPrivilegesColumn, uint.MaxValue, q =>
                    {
                        //Eager loading to avoid too slow queries to DB
                        q = GetIncludePaths(tableDefinition.Columns).Distinct().Take(5).Aggregate(q, (current, include) => current.Include(include));

                        if (sortColumn != null && isDbSortable && sortProperties != null)
                        {
                            if (sortProperties.All(f => f != null))
                            {
                                // Reflection closes ApplyOrdering over the property's own type, so
                                // the ordering key stays typed instead of being boxed to object in
                                // the expression tree, which LINQ to Entities does not translate
                                // for value types.
                                q = (IQueryable<T>)this.GetType().GetMethod("ApplyOrdering")?.MakeGenericMethod(sortProperties.Last().PropertyType).Invoke(this, new object[] { q, sortProperties, orderAscending });
                            }
                        }
                        return q;
                    }, true) 
                    : _repository.GetAllBySelection(selectionID, filter, hasPrivilegesColumn);

            // Objects from a selection were not ordered by the query, so a single sortable
            // property is applied here with a compiled getter and LocalizedComparer.
            if (selectionID != Guid.Empty && sortColumn != null && isDbSortable)
            {
                if (sortProperties.All(f => f != null))
                {
                    var parameter = Expression.Parameter(typeof(T));
                    // Converting the key to object lets one comparer type handle a property of any
                    // type.
                    var sortByFunction = Expression.Lambda<Func<T, object>>(Expression.Convert(sortProperties.Aggregate<PropertyInfo, Expression>(parameter, Expression.Property), typeof(object)), parameter).Compile();
                    items = orderAscending ? items.OrderBy(sortByFunction, new LocalizedComparer("")) : items.OrderByDescending(sortByFunction, new LocalizedComparer(""));
                }
            }
            
            // With database-sortable input, paging is applied to the objects before rows are
            // built, so only the requested page is turned into rows.
            if (isDbSortable && skip > 0)
            {
                items = items.Skip(skip);
            }

            if (isDbSortable && take > 0)
            {
                items = items.Take(take);
            }

            // Builds one row per object; objects are enumerated here, so any deferred paging or
            // ordering set up above runs now.
            FillTable(table, items, propertyToValueFunctions);

            // Reached only for sort columns that cannot sort in the database: the full set of rows
            // is sorted here and paged afterwards.
            if (!isDbSortable)
            {
                try
                {
                    IEnumerable<List<object>> rows;

                    if (sortColumn == null)
                    {
                        rows = table.Rows;
                    }
                    else
                    {
                        // First tries to match the whole sort column against the table's column
                        // names, ignoring case.
                        var sortColumnIndex = table.ColumnNames.FindIndex(s => s.Equals(sortColumn, StringComparison.OrdinalIgnoreCase));

                        // For a dotted path that is not itself a column, the first segment names
                        // the column and the rest goes to the comparer; "owner.name" sorts the
                        // "owner" column with LocalizedComparer("name"). An unmatched first
                        // segment leaves index -1, and List indexing then throws
                        // ArgumentOutOfRangeException when the ordering runs.
                        if (sortColumnIndex < 0 && sortColumn.Contains('.'))
                        {
                            var baseReferenceTable = sortColumn.Split('.').First();
                            var sortColumn2 = sortColumn.Split('.').Last();
                            sortColumnIndex = table.ColumnNames.FindIndex(s => s.Equals(baseReferenceTable, StringComparison.OrdinalIgnoreCase));
                            rows = orderAscending ? table.Rows.OrderBy(k => k[sortColumnIndex], new LocalizedComparer(sortColumn2)) : table.Rows.OrderByDescending(k => k[sortColumnIndex], new LocalizedComparer(sortColumn2));
                        }
                        else
                        {
                            // Cells are compared with the default comparer, so the cell values in
                            // this column must be mutually comparable.
                            rows = orderAscending ? table.Rows.OrderBy(k => k[sortColumnIndex]) : table.Rows.OrderByDescending(k => k[sortColumnIndex]);
                        }
                    }

                    // Paging follows the in-memory sort here because the objects were not paged
                    // earlier; skip=20, take=10 over 100 sorted rows keeps rows 21 to 30.
                    if (skip > 0)
                    {
                        rows = rows.Skip(skip);
                    }

                    if (take > 0)
                    {
                        rows = rows.Take(take);
                    }

                    // Replaces the unsorted rows with the sorted page.
                    table.Rows = new Matrix<object>(rows);
                }
                catch (ArgumentOutOfRangeException e)
                {
                    // Logs the failing sort column and then every column name, so a wrong column
                    // reference can be matched against the actual columns; the bare throw keeps
                    // the original stack trace.
                    var s = string.Format(CultureInfo.InvariantCulture, "TableRepository: BuildTable: ArgumentOutOfRangeException: Reference to column that does not exist, col=\"{0}\", msg={1}, code={2}", sortColumn, e.Message, e.HResult);
                    _systemLog.Error(s);

                    _systemLog.Info("Dumping cols:");
                    foreach (var col in table.ColumnNames)
                    {
                        _systemLog.Info(col);
                    }
                    throw;
                }
                catch (NotImplementedException)
                {
                    var s = string.Format(CultureInfo.InvariantCulture, "TableRepository: BuildTable: NotImplementedException: A sorting error occurred on column\"{0}\"", sortColumn);
                    _systemLog.Error(s);

                    _systemLog.Info("Dumping cols:");
                    foreach (var col in table.ColumnNames)
                    {
                        _systemLog.Info(col);
                    }
                    throw;
                }
                catch (Exception e)
                {
                    // Pauses an attached debugger on any other sorting failure before logging it
                    // and rethrowing.
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                    var s = string.Format(CultureInfo.InvariantCulture, "Fatal: TableRepository: BuildTable: {0}", e.Message);
                    _systemLog.Error(s);
                    throw;
                }
            }

            return table;
        }

        /// <summary>
        /// Resolves a dotted sort path one segment at a time, matching public properties
        /// case-insensitively on the type reached so far, so "owner.name" finds Owner on T and then
        /// Name on Owner's type. Once a segment does not match, that segment and every later one
        /// yield null. SingleOrDefault throws when two properties differ only in case.
        /// </summary>
        private static IEnumerable<PropertyInfo> GetSortPropertyList(string sortColumn)
        {
            //sortColumn can be of form "key.value.keyvalue"- split to get the properties information
            var typeValue = typeof(T);
            return sortColumn.Split('.').Select(a =>
            {
                if (typeValue != null)
                {
                    var propertyInfo = typeValue.GetProperties().SingleOrDefault(f => f.Name.Equals(a, StringComparison.OrdinalIgnoreCase));
                    if (propertyInfo != null)
                    {
                        typeValue = propertyInfo.PropertyType;
                        return propertyInfo;
                    }

                    typeValue = null;
                }
                return null;
            });
        }

        /// <summary>
        /// Yields navigation property names for BuildTable to pass to Include: references for
        /// property columns, and collection properties for list, count and min/max columns.
        /// Duplicates are possible and are removed by the caller.
        /// </summary>
        private IEnumerable<string> GetIncludePaths(IEnumerable<ITableDefinitionColumnBase> columns)
        {
            foreach (var column in columns)
            {
                switch (column.ColumnType)
                {
                    case ColumnTypeEnum.Property:
                        // Check if property name is in the stripped format (starting with lower case) and lookup in that case.
                        var definition = column.Definition.Split('.')[0];
                        definition = ModelRegistry.IsModelType(typeof(T)) ? ModelRegistry.LookupPropertyName(typeof(T), definition) : definition;

                        // Interfaces go through ReflectionSupport, since Type.GetProperty on an
                        // interface does not search the interfaces it inherits.
                        var p = typeof(T).IsInterface ? ReflectionSupport.GetProperty(typeof(T), definition) : typeof(T).GetProperty(definition);

                        // Only properties that are themselves repository objects are navigation
                        // references worth including; scalar properties are skipped.
                        if (p != null && typeof(IRepositoryObject).IsAssignableFrom(p.PropertyType))
                        {
                            yield return p.Name;
                        }

                        break;
                    case ColumnTypeEnum.List:
                        var listModelType = ModelRegistry.GetModelInterfaceType(column.Definition);
                        // Picks the property whose type can be assigned to IEnumerable of the
                        // list's model type; SingleOrDefault throws if two properties qualify.
                        var listProperty = typeof(T).GetProperties().SingleOrDefault(f => typeof(IEnumerable<>).MakeGenericType(listModelType).IsAssignableFrom(f.PropertyType));

                        if (listProperty != null)
                        {
                            yield return listProperty.Name;
                        }

                        break;
                    case ColumnTypeEnum.Function:
                        var tableColumnFunction = TableColumnFunction.Get(column);
                        if (tableColumnFunction == null) // We did not recognize -> ignore
                        {
                            break;
                        }
                        switch (tableColumnFunction.Name)
                        {
                            case TableColumnFunctionName.Count:
                                foreach (var param in tableColumnFunction.Parameters)
                                {
                                    // Each count parameter names a model type, and the collection
                                    // property holding that type is included.
                                    var countModelType = ModelRegistry.GetModelInterfaceType(param);
                                    var countProperty = typeof(T).GetProperties().SingleOrDefault(f =>
                                        typeof(IEnumerable<>).MakeGenericType(countModelType)
                                            .IsAssignableFrom(f.PropertyType));

                                    if (countProperty != null)
                                    {
                                        yield return countProperty.Name;
                                    }
                                }

                                break;
                            case TableColumnFunctionName.Min:
                            case TableColumnFunctionName.Max:
                                foreach (var param in tableColumnFunction.Parameters)
                                {
                                    // Min/max parameters have the form "Model.Property", and the
                                    // part before the last dot names the model; "Tag.Name"
                                    // includes the collection of Tag objects.
                                    var minMaxParent = param.Substring(0, param.LastIndexOf(".", StringComparison.Ordinal));
                                    var minMaxModelType = ModelRegistry.GetModelInterfaceType(minMaxParent);
                                    var minMaxProperty = typeof(T).GetProperties().SingleOrDefault(f =>
                                        typeof(IEnumerable<>).MakeGenericType(minMaxModelType)
                                            .IsAssignableFrom(f.PropertyType));

                                    if (minMaxProperty != null)
                                    {
                                        yield return minMaxProperty.Name;
                                    }
                                }

                                break;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Creates a mapping from property infos to value functions.
        /// </summary>
        /// <param name="columns">Columns</param>
        /// <returns>Mapping</returns>
        /// <exception cref="ValidationFailedException">When mapping is impossible to do.</exception>
        private List<Func<IRepositoryObject, object>> GetTableColumnValueFunctions(Type modelType, IEnumerable<ITableDefinitionColumnBase> columns)
        {
            // Sets tableColumn.Type on each column as a side effect, so the definition passed in
            // is changed and records each column's cell type.
            var list = new List<Func<IRepositoryObject, object>>();

            foreach (var tableColumn in columns)
            {
                // Column names must be non-empty and contain no space; any other content is
                // accepted.
                if (string.IsNullOrEmpty(tableColumn.Name) || tableColumn.Name.IndexOf(' ') != -1)
                    throw new ValidationFailedException(new BrokenRule(tableColumn, "Name", () => QRS.repository_core_repository_common_modelrepository_gettablecolumn_column_name_invalid));

                switch (tableColumn.ColumnType)
                {
                    case ColumnTypeEnum.Property:
                        // A definition that does not resolve to a property gives a column whose
                        // cells are always null, and the column's Type is left unchanged.
                        var propertyExpression = _expressionBuilder.MakePropertyExpression(modelType, tableColumn.Definition);
                        if (propertyExpression != null)
                        {
                            var lambda = ExpressionBuilder.ToLambda(modelType, propertyExpression);
                            var param = Expression.Parameter(typeof(IRepositoryObject));
                            // Wraps the typed lambda as item => (object)lambda((modelType)item),
                            // so every column shares one delegate signature regardless of model or
                            // property type.
                            var propertyExpression2 = Expression.Lambda<Func<IRepositoryObject, object>>(Expression.Convert(Expression.Invoke(lambda, Expression.Convert(param, modelType)), typeof(object)), param);
                            var valueFunction = propertyExpression2.Compile();
                            list.Add(item => valueFunction(item));
                            tableColumn.Type = lambda.ReturnType;
                        }
                        else
                        {
                            list.Add(item => null);
                        }
                        break;
                    case ColumnTypeEnum.Function:
                        var function = TableColumnFunction.Get(tableColumn);
                        if (function == null)
                        {
                            throw new ValidationFailedException(new BrokenRule(tableColumn, "Definition", () => QRS.repository_core_repository_common_modelrepository_gettablecolumn_function_column_invalid));
                        }

                        switch (function.Name)
                        {
                            case TableColumnFunctionName.Count:
                                //Counts number of items in collection property
                                list.Add(item => function.Parameters.Sum(parameter => _collector.Find(ModelRegistry.GetModelInterfaceType(parameter), item).Count()));
                                tableColumn.Type = typeof(int);
                                break;
                            case TableColumnFunctionName.Min:
                            case TableColumnFunctionName.Max:
                                // Only the first parameter is used; for "Tag.Name" the model type
                                // comes from "Tag" and the property from the mapped name of
                                // "Name".
                                var minMaxParameter = function.Parameters.First();
                                var minMaxEntityType = ModelRegistry.GetModelInterfaceType(minMaxParameter.Substring(0, minMaxParameter.LastIndexOf(".", StringComparison.Ordinal)));
                                var minMaxProperty = minMaxEntityType.GetProperty(ModelRegistry.LookupPropertyName(minMaxEntityType, minMaxParameter.Substring(minMaxParameter.LastIndexOf(".", StringComparison.Ordinal) + 1)));

                                var selectParameter = Expression.Parameter(typeof(IRepositoryObject));
                                var selectLambda = (Expression.Lambda<Func<IRepositoryObject, object>>(Expression.Convert(Expression.Property(Expression.Convert(selectParameter, minMaxEntityType), minMaxProperty), typeof(object)), selectParameter)).Compile();
                                Func<IRepositoryObject, IEnumerable<object>> valuesFunc = item => _collector.Find(minMaxEntityType, item).Select(selectLambda);
                                // Min and Max compare boxed values with the default comparer, and
                                // on an empty sequence of objects they return null rather than
                                // throwing.
                                list.Add(function.Name == TableColumnFunctionName.Min ? (Func<IRepositoryObject, object>)(item => valuesFunc.Invoke(item).Min()) : item => valuesFunc.Invoke(item).Max());
                                tableColumn.Type = minMaxProperty.PropertyType;
                                break;
                            default:
                                throw new ValidationFailedException(new BrokenRule(tableColumn, "Definition", () => QRS.repository_core_repository_common_modelrepository_gettablecolumn_function_column_invalid));
                        }
                        break;
                    case ColumnTypeEnum.List:
                        // Only TableDefinitionColumn carries the List of sub-columns, so any other
                        // column kind cannot be built as a list.
                        var listTableColumnDefinition = tableColumn as TableDefinitionColumn;
                        if (listTableColumnDefinition == null)
                        {
                            throw new ValidationFailedException(new BrokenRule(tableColumn, () => QRS.repository_core_repository_common_modelrepository_gettablecolumn_list_column_cannot_contain_list_column));
                        }

                        var listModelType = ModelRegistry.GetModelInterfaceType(listTableColumnDefinition.Definition);
                        if (listModelType == null)
                        {
                            throw new ValidationFailedException(new BrokenRule(listTableColumnDefinition, "Definition", () => QRS.repository_core_repository_common_modelrepository_gettablecolumn_list_column_invalid));
                        }

                        // Recurses with the list's model type, so sub-columns are resolved against
                        // the related type and may themselves be lists.
                        var subValueFunctions = this.GetTableColumnValueFunctions(listModelType, listTableColumnDefinition.List);
                        if (subValueFunctions.Count == 0)
                        {
                            throw new ValidationFailedException(new BrokenRule(listTableColumnDefinition, "List", () => QRS.repository_core_repository_common_modelrepository_gettablecolumn_list_column_contains_no_columns));
                        }

                        // A new sub-table is built each time a row's cell is computed, filled from
                        // the objects the collector relates to that row.
                        list.Add(item =>
                        {
                            var subTable = TableUtil.CreateTableBase(listTableColumnDefinition.List);
                            var listItems = _collector.Find(listModelType, item);

                            // When the node hides custom property definitions, a column named
                            // exactly "customProperties" (case-sensitive) gets two-cell rows: a
                            // definition holding only its ID and the raw value. The sub-column
                            // functions are bypassed, and Guid.Parse throws if "Definition.ID" is
                            // not a GUID.
                            if (_nodeConfig.AppConfig.HideCustomPropertyDefinition
                                && tableColumn.Name.Equals("customProperties"))
                            {
                                subTable.Rows.AddRange(listItems.Select(x =>
                                {
                                    List<object> refTableRow = new List<object>();

                                    CustomPropertyDefinition refTableCustomPropertyRow = new CustomPropertyDefinition();
                                    refTableCustomPropertyRow.ID = Guid.Parse(x.GetPropertyValues()["Definition.ID"]);

                                    refTableRow.Add(refTableCustomPropertyRow);
                                    refTableRow.Add(x.GetPropertyValues()["Value"]);
                                    return refTableRow;
                                }));
                            }
                            else
                            {
                                FillTable(subTable, listItems, subValueFunctions);
                            }

                            return subTable;
                        });
                        tableColumn.Type = typeof(TableBase);
                        break;
                    case ColumnTypeEnum.Qri64:
                        list.Add(item =>
                        {
                            var repoObject = item as AbstractRepositoryRootObject;
                            // ORs together the SecurityActions value of each privilege name,
                            // parsed ignoring case; objects that are not root repository objects
                            // give 0. Enum.Parse throws on an unknown privilege name.
                            return repoObject == null ? 0L : repoObject.Privileges.Aggregate((ulong)0, (i, s) => i | (uint)(SecurityActions)Enum.Parse(typeof(SecurityActions), s, true));
                        });
                        break;
                    default:
                        throw new ValidationFailedException(new BrokenRule(tableColumn, "ColumnType", () => QRS.repository_core_repository_common_modelrepository_gettablecolumn_column_type_invalid));
                }
            }

            return list;
        }

        /// <summary>
        /// Fills a table.
        /// </summary>
        /// <param name="table">Table to fill</param>
        /// <param name="items">Items to fill the table from</param>
        /// <param name="columnValueFunctions">Values functions to use in the filling</param>
        private static void FillTable(TableBase table, IEnumerable<IRepositoryObject> items, IEnumerable<Func<IRepositoryObject, object>> columnValueFunctions)
        {
            // Each object becomes one row whose cells are the column functions' results in order;
            // AddRange enumerates the objects, so deferred queries run here.
            table.Rows.AddRange(items.Select(item => columnValueFunctions.Select(function => function(item)).ToList()));
        }

        /// <summary>
        /// A sort property needs a database column, so properties marked NotMapped, and string[]
        /// properties, are sorted in memory instead.
        /// </summary>
        private static bool IsPropertyDbSortable(PropertyInfo propInfo)
        {
            return propInfo != null &&
                   !Attribute.IsDefined(propInfo, typeof(NotMappedAttribute)) && 
                   propInfo.PropertyType != typeof(string[]);
        }
    }
}
