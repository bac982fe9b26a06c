/*
 * Serves a base interface TBase that the model registry maps to several concrete relation types.
 * For each read, the class queries every relation through the dynamic model repository and merges
 * the results. The list methods join the per-relation lists and sort the whole combined list once.
 * The table methods merge the per-relation tables and sort again in memory only when more than one
 * relation returned rows. A sort column is first changed into its storage name by GetDbColumnName.
 * If that name is not a column, SortTable falls back to the name the caller passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Repository.Core.Expressions;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;
using System.Linq.Expressions;
using Repository.Core.Repository.Common;
using Repository.Domain;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.ExtendedFramework.Reflection;

namespace Repository.Core.Resource.Common
{
    public class GenericBaseObjectResource<TBase> : IGenericBaseObjectResource<TBase>
        where TBase : class, IBaseObject
    {
        /// <summary>
        /// The untyped dynamic repository is used because one TBase spans several concrete types
        /// that must each be queried by type.
        /// </summary>
        private readonly IDynamicModelRepository _dynamicModelRepository;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly ISorter _sorter;
        private readonly IModelRepository<Domain.Model.TableDefinition> _tableDefinitionRepository;

        public Type ModelType
        {
            get { return typeof (TBase); }
        }

        public GenericBaseObjectResource(IDynamicModelRepository dynamicModelRepository,
            IExpressionBuilder expressionBuilder,
            ISorter sorter,
            IModelRepository<Domain.Model.TableDefinition> tableDefinitionRepository)
        {
            _dynamicModelRepository = dynamicModelRepository;
            _expressionBuilder = expressionBuilder;
            _sorter = sorter;
            _tableDefinitionRepository = tableDefinitionRepository;
        }

        /// <summary>
        /// A predicate is built for each relation because a filter expression is tied to one
        /// concrete type. The rows are joined in relation order, and without orderBy they stay in
        /// that order.
        /// </summary>
        public List<TBase> GetAll(bool appendPrivileges = false, string filter = null, string orderBy = null)
        {
            var items = new List<IRepositoryObject>();

            var relations = ModelRegistry.LookUpBaseObjectRelations(typeof (TBase));

            relations.ForEach(relation =>
                                  {
                                      var predicate = _expressionBuilder.FromFilter(relation, filter, CaseComparator.Lower);

                                      items.AddRange(_dynamicModelRepository.GetAll(relation, predicate,
                                                                                    appendPrivileges));
                                  });

            // Sorting runs once over the merged list, so rows from different relations are mixed
            // together by the sort key.
            return (orderBy != null ? _sorter.OrderBy(items, orderBy).ToList() : items).Cast<TBase>().ToList();
        }

       
        /// <summary>
        /// Does the same as GetAll, but each relation's query is limited to the selection with this
        /// id.
        /// </summary>
        public List<TBase> GetAllBySelection(Guid id, bool appendPrivileges = false, string filter = null, string orderBy = null)
        {
            var items = new List<IRepositoryObject>();

            var relations = ModelRegistry.LookUpBaseObjectRelations(typeof(TBase));

            relations.ForEach(relation =>
            {
                var predicate = _expressionBuilder.FromFilter(relation, filter, CaseComparator.Lower);

                items.AddRange(_dynamicModelRepository.GetAllBySelection(relation, id, predicate, appendPrivileges));
            });

            return (orderBy != null ? _sorter.OrderBy(items, orderBy).ToList() : items).Cast<TBase>().ToList();
        }

        /// <summary>
        /// skip and take go unchanged to each relation's query, not to the merged rows, so each
        /// relation is paged on its own.
        /// </summary>
        public Table CreateTable(Domain.Model.TableDefinition tableDefinition, string filter, int skip, int take, string sortColumn, bool orderAscending)
        {
            // The caller's name is kept so that SortTable can fall back to it when the storage
            // name is not a column of the merged table.
            var  orgSortColumn = sortColumn;
            
            if(sortColumn!=null)
                sortColumn = GetDbColumnName(sortColumn);

            // The definition is identified before its ID is read for the new table.
            _tableDefinitionRepository.Identify(tableDefinition);

            var aggregatedTable = TableUtil.CreateTable(tableDefinition.ID);

            // Type becomes the comma-separated full resource names of every relation, such as "A,
            // B". Aggregate without a seed throws InvalidOperationException when the registry
            // returns no relations.
            tableDefinition.Type = ModelRegistry.LookUpBaseObjectRelations(typeof(TBase))
                .Select(x => ModelRegistry.LookupResourceFullName(x, false)).Aggregate((x, y) => x + ", " + y);

            var tableCount = 0;

            ModelRegistry.LookUpBaseObjectRelations(typeof(TBase)).ForEach(relation =>
            {
                var table = _dynamicModelRepository.CreateTable(
                    relation, tableDefinition,
                    _expressionBuilder.FromFilter(relation, filter, CaseComparator.Lower),
                    skip, take, sortColumn, orderAscending);

                // Column names are taken from the first relation table that has any, so all
                // relations are expected to give the same column layout.
                if (aggregatedTable.ColumnNames.Count <= 0)
                {
                    aggregatedTable.ColumnNames = table.ColumnNames;
                }

                // tableCount counts only the relations that returned rows. A relation with an
                // empty table does not count toward the re-sort.
                if (table.Rows.Count > 0)
                {
                    tableCount++;
                    aggregatedTable.Rows.AddRange(table.Rows);
                }
            });

            // When only one relation gave rows, its table is left in the order its repository
            // returned. Rows from two or more relations are only appended one after another, so
            // they have to be sorted again.
            if (sortColumn != null && tableCount > 1)
            {
                aggregatedTable = SortTable(aggregatedTable, sortColumn, orgSortColumn, orderAscending);
            }

            return aggregatedTable;
        }

        /// <summary>
        /// Does the same as CreateTable, with every relation's table limited to the given
        /// selection.
        /// </summary>
        public Table CreateTableBySelection(Guid selectionId, Domain.Model.TableDefinition tableDefinition, string filter, int skip, int take, string sortColumn, bool orderAscending)
        {
            var orgSortColumn = sortColumn;

            if (sortColumn != null)
                sortColumn = GetDbColumnName(sortColumn);

            _tableDefinitionRepository.Identify(tableDefinition);

            var aggregatedTable = TableUtil.CreateTable(tableDefinition.ID);

            tableDefinition.Type = ModelRegistry.LookUpBaseObjectRelations(typeof(TBase))
                .Select(x => ModelRegistry.LookupResourceFullName(x, false)).Aggregate((x, y) => x + ", " + y);

            var tableCount = 0;

            ModelRegistry.LookUpBaseObjectRelations(typeof(TBase)).ForEach(relation =>
            {
                var table = _dynamicModelRepository.CreateTableBySelection(
                    relation, selectionId, tableDefinition,
                    _expressionBuilder.FromFilter(relation, filter, CaseComparator.Lower),
                    skip, take, sortColumn, orderAscending);

                if (aggregatedTable.ColumnNames.Count <= 0)
                {
                    aggregatedTable.ColumnNames = table.ColumnNames;
                }

                if (table.Rows.Count > 0)
                {
                    tableCount++;
                    aggregatedTable.Rows.AddRange(table.Rows);
                }
            });

            if (sortColumn != null && tableCount > 1)
            {
                aggregatedTable = SortTable(aggregatedTable, sortColumn, orgSortColumn, orderAscending);
            }

            return aggregatedTable;
        }

        /// <summary>
        /// SortTable first tries the storage column name, then the caller's name. If neither
        /// matches, or the table is empty, the table is returned as it is. In a dotted name, the
        /// first segment picks the column and the rest is a property path read from each cell.
        /// </summary>
        private static Table SortTable(Table table, string sortColumn, string orgSortColumn, bool orderAscending)
        {
            int columnId;
           
            if (!ColumnExists(table, sortColumn))
            {
                if (!ColumnExists(table, orgSortColumn))
                {
                    return table;
                }
                sortColumn = orgSortColumn;              
            }

            if (table.Rows.Count == 0)
            {
                return table;
            }


            string sortPath = null;
            string startColumn;
          
            if (sortColumn.Contains("."))
            {
                // With a count of 2, "Owner.Name.First" splits into the column "Owner" and the
                // path "Name.First".
                var parts = sortColumn.Split(new[] { '.' }, 2, StringSplitOptions.RemoveEmptyEntries);
                startColumn = parts[0];
                columnId = GetIndex(table.ColumnNames, startColumn);
                sortPath = parts[1];
            }
            else
            {
                startColumn = sortColumn;
                columnId = GetIndex(table.ColumnNames, startColumn);
            }

            if (orderAscending)
            {
                // List.Sort is not stable, so rows with equal keys may change their order compared
                // with each other.
                table.Rows.Sort((t1, t2) => SortObjectList(t1, t2, columnId, sortPath));
            }
            else
            {
                // Descending order is made by swapping the arguments, not by negating the result.
                table.Rows.Sort((t1, t2) => SortObjectList(t2, t1, columnId, sortPath));
            }

            return table;
        }

        /// <summary>
        /// Without a path, the cells are compared directly when both are IComparable. Otherwise
        /// their ToString values are compared using the current culture. With a path, each cell is
        /// followed one property at a time before the same comparison is made.
        /// </summary>
        private static int SortObjectList(List<object> t1, List<object> t2, int columnId, string sortPath)
        {
            if (string.IsNullOrEmpty(sortPath))
            {
                if (t1[columnId] is IComparable && t2[columnId] is IComparable)
                {
                    var x1 = (IComparable)t1[columnId];
                    var x2 = (IComparable)t2[columnId];
                    return x1.CompareTo(x2);
                }
                return string.Compare(t1[columnId].ToString(), t2[columnId].ToString(), StringComparison.CurrentCulture);
            }

            var path = sortPath.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            // The values are held in one-element arrays that the loop overwrites. Because Select
            // is lazy, each path segment is looked up on the runtime type of the value reached by
            // the segment before it.
            var x1_ = new[] {t1[columnId]};
            var x2_ = new[] {t2[columnId]};

            foreach (var prop in path.Select(entry =>
                Tuple.Create(x1_[0].GetType().GetProperties().First(prop => string.Equals(prop.Name, entry, StringComparison.OrdinalIgnoreCase)),
                    x2_[0].GetType().GetProperties().First(prop => string.Equals(prop.Name, entry, StringComparison.OrdinalIgnoreCase)))))
            {
                x1_[0] = prop.Item1.GetValue(x1_[0], null);
                x2_[0] = prop.Item2.GetValue(x2_[0], null);
            }

            if (x1_[0] is IComparable && x2_[0] is IComparable)
            {
                var x1 = (IComparable)x1_[0];
                var x2 = (IComparable)x2_[0];
                return x1.CompareTo(x2);
            }
            return string.Compare(x1_[0].ToString(), x2_[0].ToString(), StringComparison.CurrentCulture);
        }

        /// <summary>
        /// Column names are matched without regard to case. For a dotted name, only the second
        /// segment is checked, as a property of the first row's cell type. So for
        /// "Owner.Name.First" only "Name" is tested, and an empty table gives false.
        /// </summary>
        private static bool ColumnExists(Table table, string sortColumn)
        {
            string columnName;
            var propertyName = string.Empty;
            if (sortColumn.Contains("."))
            {
                columnName = sortColumn.Split('.')[0];
                propertyName = sortColumn.Split('.')[1];
            }
            else
            {
                columnName = sortColumn;
            }

            if (!table.ColumnNames.Any(s => string.Equals(s, columnName, StringComparison.CurrentCultureIgnoreCase)))
            {
                return false;
            }

            if (string.IsNullOrEmpty(propertyName)) return true;

            var columnId = GetIndex(table.ColumnNames, columnName);
            // Only the first row's cell is checked. The cells of later rows are assumed to have
            // the same type.
            return table.Rows.Count > 0 && table.Rows[0][columnId].GetType().GetProperties().Any(prop =>
                string.Equals(prop.Name, propertyName, StringComparison.OrdinalIgnoreCase));           
        }
        /// <summary>
        /// Changes a dotted property path into a storage column name segment by segment, starting
        /// at the first relation type. Each segment is mapped with LookupPropertyName while the
        /// current type is a model type. Once a property cannot be found, the current type becomes
        /// null and the remaining segments are copied as they are. For example, in "Owner.Name", if
        /// the mapped Owner property is not found, "Name" is kept word for word.
        /// </summary>
        private static string GetDbColumnName(string propertyName)
        {
            var columnName = string.Empty;
            var parts = propertyName.Split('.');
            var currentType = ModelRegistry.LookUpBaseObjectRelations(typeof(TBase)).First();
            foreach (var part in parts)
            {
                var name = currentType != null && ModelRegistry.IsModelType(currentType) ?
                    ModelRegistry.LookupPropertyName(currentType, part):
                    part;
                columnName += (columnName.Length > 0 ? "." : string.Empty) + name;
                // Type.GetProperty on an interface does not search the interfaces it inherits
                // from, so interface types go through ReflectionSupport instead.
                var pInfo = currentType == null?null:
                    (currentType.IsInterface ? ReflectionSupport.GetProperty(currentType, name) : currentType.GetProperty(name));           
                if (pInfo == null)
                    currentType = null;
                else
                    currentType = pInfo.PropertyType;
            }
            return columnName;
        }

        /// <summary>
        /// Counts the columns before the first case-insensitive match. When nothing matches, it
        /// returns the column count, which is one past the last index.
        /// </summary>
        private static int GetIndex(IEnumerable<string> columns, string columnName)
        {
            return columns.TakeWhile(column => !string.Equals(column, columnName, StringComparison.CurrentCultureIgnoreCase)).Count();
        }
    }
}
