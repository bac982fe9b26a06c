// Stand-in for EntityFramework.Batch.PgSqlBatchRunner of the customised EntityFramework.Extended: the batch
// statements in PostgreSQL's dialect, with :name parameters. A list property's value is bound as its objects' keys
// joined by commas (the caller joins them), which the statements split with string_to_array. An insert also writes
// the rows of the item's one-to-one dependents, its children and the links of its and its dependents' lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using EntityFramework.Extensions;
using EntityFramework.Mapping;

namespace EntityFramework.Batch
{
    public class PgSqlBatchRunner : IBatchRunner
    {
        private static string Q(string name) => PropertyMap.Quote(name);

        private static IEnumerable<PropertyMap> Columns(EntityMap map) => map.PropertyMaps.Values.Where(p => p.Kind == PropertyMapKind.Column);

        private static IEnumerable<PropertyMap> Lists(EntityMap map) =>
            map.PropertyMaps.Values.Where(p => p.Kind == PropertyMapKind.LinkTable || p.Kind == PropertyMapKind.ChildTable);

        private static QueryParameter Parameter(PropertyMap map) => new QueryParameter(map.Property.Name, map.Property);

        private static string Keys(EntityMap map, string alias = null) =>
            string.Join(" AND ", map.KeyMaps.Select(k => (alias == null ? string.Empty : alias + ".") + Q(k.ColumnName) + " = :" + k.Property.Name));

        public QuerySet GetInsertQuerySet(EntityMap entityMap)
        {
            var columns = Columns(entityMap).ToList();
            var set = new QuerySet
            {
                BaseTableQuery = new Query(
                    "INSERT INTO " + entityMap.PgTableName + " (" + string.Join(", ", columns.Select(c => Q(c.ColumnName))) +
                    ") VALUES (" + string.Join(", ", columns.Select(c => ":" + c.Property.Name)) + ")",
                    columns.Select(Parameter).ToList())
            };
            var key = entityMap.KeyMaps.Single().Property;
            InsertLists(entityMap, new PropertyInfo[0], key, set.RelationQuerySets);
            var text = new StringBuilder(set.BaseTableQuery.CommandText);
            InsertDependents(entityMap, new PropertyInfo[0], key, text, set.BaseTableQuery.Parameters, set.RelationQuerySets);
            set.BaseTableQuery = new Query(text.ToString(), set.BaseTableQuery.Parameters);
            return set;
        }

        /// <summary>
        /// Appends, for each one-to-one dependent the item holds, the insert of its row (and of its own dependents): the
        /// values are read along the path from the item, and the columns that refer to the owner take the owner's key. The
        /// dependent's lists are written as the item's.
        /// </summary>
        private static void InsertDependents(EntityMap owner, PropertyInfo[] path, PropertyInfo ownerKey, StringBuilder text, List<QueryParameter> parameters,
                                             List<RelationQuerySet> relations)
        {
            foreach (var dependent in owner.PropertyMaps.Values.Where(p => p.Kind == PropertyMapKind.Dependent))
            {
                var dependentPath = path.Concat(new[] { dependent.Property }).ToArray();
                var prefix = string.Join("_", dependentPath.Select(p => p.Name)) + "_";
                PropertyInfo Along(PropertyInfo property) => new PathProperty(dependentPath.Concat(new[] { property }).ToArray());
                PropertyInfo ValueOf(PropertyInfo property) => dependent.ForeignKeyNames.Contains(property.Name) ? ownerKey : Along(property);
                var columns = Columns(dependent.Dependent).ToList();
                var values = new List<string>();
                foreach (var column in columns)
                {
                    var parameter = new QueryParameter(prefix + column.Property.Name, ValueOf(column.Property));
                    parameters.Add(parameter);
                    values.Add(":" + parameter.Name + "::" + column.KeyStoreType);
                }
                var dependentKey = dependent.Dependent.KeyMaps.Single().Property;
                parameters.Add(new QueryParameter(prefix, Along(dependentKey)));
                text.Append(";\nINSERT INTO " + dependent.Dependent.PgTableName + " (" + string.Join(", ", columns.Select(c => Q(c.ColumnName))) +
                            ") SELECT " + string.Join(", ", values) + " WHERE :" + prefix + "::text IS NOT NULL");
                InsertLists(dependent.Dependent, dependentPath, ValueOf(dependentKey), relations);
                InsertDependents(dependent.Dependent, dependentPath, ValueOf(dependentKey), text, parameters, relations);
            }
        }

        /// <summary>
        /// Adds, for each list of the item (or of its dependent at the end of path), the statement that writes it: the
        /// links of a link table, or the rows of a child table.
        /// </summary>
        private static void InsertLists(EntityMap owner, PropertyInfo[] path, PropertyInfo ownerKey, List<RelationQuerySet> relations)
        {
            foreach (var list in Lists(owner))
            {
                var listed = path.Length == 0 ? list.Property : new PathProperty(path.Concat(new[] { list.Property }).ToArray());
                var relation = new RelationQuerySet(listed);
                relation.RelationQueries.Add(QueryHandleRelationShipType.Insert,
                    list.Kind == PropertyMapKind.ChildTable ? InsertChildren(list, ownerKey, listed) : Link(list, ownerKey, listed));
                relations.Add(relation);
            }
        }

        /// <summary>
        /// Inserts the rows of the listed children, each referring to the owner's key. Each column's values go as one text
        /// array cast to the column's type, so one statement writes any number of children.
        /// </summary>
        private static Query InsertChildren(PropertyMap list, PropertyInfo ownerKey, PropertyInfo listed)
        {
            var columns = Columns(list.Dependent).Where(c => c.ColumnName != list.OwnerColumnName).ToList();
            var values = columns.Select(column => new QueryParameter(listed.Name + "_" + column.Property.Name, new PathProperty(new[] { listed, column.Property },
                item => ((IEnumerable)listed.GetValue(item))?.Cast<object>().Select(child => Text(ColumnValue(column, child))).ToList()))).ToList();
            string names = string.Join(", ", columns.Select(c => Q(c.ColumnName)));
            return new Query("INSERT INTO " + list.PgTableName + " (" + names + ", " + Q(list.OwnerColumnName) + ") SELECT " +
                             string.Join(", ", columns.Select(c => "children." + Q(c.ColumnName) + "::" + c.KeyStoreType)) + ", :" + ownerKey.Name +
                             " FROM unnest(" + string.Join(", ", values.Select(p => ":" + p.Name + "::text[]")) + ") AS children (" + names + ")",
                             values.Concat(new[] { new QueryParameter(ownerKey.Name, ownerKey) }).ToList());
        }

        /// <summary>A column's value on an object: for a single reference, the referenced entity's key.</summary>
        private static object ColumnValue(PropertyMap column, object item)
        {
            object value = column.Property.GetValue(item);
            return value == null || column.ReferenceKey == null ? value : column.ReferenceKey.GetValue(value);
        }

        /// <summary>A value as PostgreSQL reads it from text: numbers and times in the invariant form, enums as their numbers, bytes in hex.</summary>
        private static string Text(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case Enum number:
                    return Convert.ToInt64(number, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case DateTime time:
                    return time.ToString("o", CultureInfo.InvariantCulture);
                case byte[] bytes:
                    return "\\x" + BitConverter.ToString(bytes).Replace("-", string.Empty);
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        public QuerySet GetUpdateQuerySet(EntityMap entityMap)
        {
            var columns = Columns(entityMap).Where(c => !entityMap.KeyMaps.Contains(c)).ToList();
            var set = new QuerySet
            {
                BaseTableQuery = new Query(
                    "UPDATE " + entityMap.PgTableName + " SET " + string.Join(", ", columns.Select(c => Q(c.ColumnName) + " = :" + c.Property.Name)) +
                    " WHERE " + Keys(entityMap),
                    columns.Concat(entityMap.KeyMaps).Select(Parameter).ToList())
            };
            foreach (var list in Lists(entityMap))
            {
                var relation = new RelationQuerySet(list.Property);
                relation.RelationQueries.Add(QueryHandleRelationShipType.Update, Unlink(entityMap, list, true));
                relation.RelationQueries.Add(QueryHandleRelationShipType.Insert, Link(list, entityMap.KeyMaps.Single().Property, list.Property));
                relation.RelationQueries.Add(QueryHandleRelationShipType.Delete, Unlink(entityMap, list, false));
                set.RelationQuerySets.Add(relation);
            }
            return set;
        }

        private static string Listed(PropertyMap list) =>
            "string_to_array(:" + list.Property.Name + ", ',')::" + list.KeyStoreType + "[]";

        /// <summary>Links the listed objects (the list read by listed) to the item whose key is read by key, leaving existing links.</summary>
        private static Query Link(PropertyMap list, PropertyInfo key, PropertyInfo listed)
        {
            var parameters = new List<QueryParameter> { new QueryParameter(key.Name, key), new QueryParameter(listed.Name, listed) };
            if (list.Kind == PropertyMapKind.ChildTable)
            {
                return new Query("UPDATE " + list.PgTableName + " SET " + Q(list.OwnerColumnName) + " = :" + key.Name +
                                 " WHERE " + Q(list.ColumnName) + " = ANY (" + Listed(list) + ")", parameters);
            }
            return new Query("INSERT INTO " + list.PgTableName + " (" + Q(list.OwnerColumnName) + ", " + Q(list.ColumnName) + ") " +
                             "SELECT :" + key.Name + ", listed FROM unnest(" + Listed(list) + ") AS listed " +
                             "WHERE NOT EXISTS (SELECT 1 FROM " + list.PgTableName + " AS link WHERE link." + Q(list.OwnerColumnName) +
                             " = :" + key.Name + " AND link." + Q(list.ColumnName) + " = listed)", parameters);
        }

        /// <summary>Unlinks the objects no longer listed, or all of them.</summary>
        private static Query Unlink(EntityMap entityMap, PropertyMap list, bool keepListed)
        {
            var key = entityMap.KeyMaps.Single();
            var parameters = new List<QueryParameter> { Parameter(key) };
            string condition = Q(list.OwnerColumnName) + " = :" + key.Property.Name;
            if (keepListed)
            {
                parameters.Add(Parameter(list));
                condition += " AND NOT (" + Q(list.ColumnName) + " = ANY (" + Listed(list) + "))";
            }
            return new Query(list.Kind == PropertyMapKind.ChildTable
                ? "UPDATE " + list.PgTableName + " SET " + Q(list.OwnerColumnName) + " = NULL WHERE " + condition
                : "DELETE FROM " + list.PgTableName + " WHERE " + condition, parameters);
        }

        /// <summary>The rows of the entity's table that the query selects, matched by key.</summary>
        private static string Selected<TEntity>(EntityMap entityMap, ObjectQuery<TEntity> query, List<QueryParameter> parameters) where TEntity : class
        {
            string sql = query.ToTraceString();
            parameters.AddRange(query.Parameters.Select(p => new QueryParameter(p.Name, null, p.Value)));
            var key = entityMap.KeyMaps.Single();
            return Q(key.ColumnName) + " IN (SELECT selected." + Q(key.Property.Name) + " FROM (" + sql + ") AS selected)";
        }

        public QuerySet GetUpdateQuerySet<TEntity>(EntityMap entityMap, ObjectQuery<TEntity> query, List<PropertyChange> propertyChanges) where TEntity : class
        {
            var parameters = new List<QueryParameter>();
            var sets = new List<string>();
            foreach (var change in propertyChanges)
            {
                var map = entityMap.PropertyMaps.Values.FirstOrDefault(p => p.Property.Name == change.Property.Name && p.Kind == PropertyMapKind.Column)
                          ?? throw new NotSupportedException("Property " + change.Property.Name + " has no column in " + entityMap.TableName + ".");
                sets.Add(Q(map.ColumnName) + " = :" + change.Property.Name);
                parameters.Add(new QueryParameter(change.Property.Name, change.Property, change.ChangeToValue));
            }
            string where = Selected(entityMap, query, parameters);
            return new QuerySet
            {
                ParameterValuesBinded = true,
                BaseTableQuery = new Query("UPDATE " + entityMap.PgTableName + " SET " + string.Join(", ", sets) + " WHERE " + where, parameters)
            };
        }

        public QuerySet GetDeleteQuerySet<TEntity>(EntityMap entityMap, ObjectQuery<TEntity> query) where TEntity : class
        {
            var parameters = new List<QueryParameter>();
            string where = Selected(entityMap, query, parameters);
            return new QuerySet
            {
                ParameterValuesBinded = true,
                BaseTableQuery = new Query("DELETE FROM " + entityMap.PgTableName + " WHERE " + where, parameters)
            };
        }
    }
}
