/*
 * Builds Table and TableBase objects from an id, a model type or a table definition, copying the
 * column names in the order the columns are given. Clone copies a table's id, type and column
 * names, and either takes a supplied row matrix or copies the existing rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model;
using ITableDefinitionColumnBase = Repository.Domain.Model.ITableDefinitionColumnBase;

namespace Repository.Domain.Util
{
    public static class TableUtil
    {
        public static Table CreateTable(Guid id)
        {
            return new Table { Id = id };
        }

        public static Table CreateTable(Type type, Guid id)
        {
            // The Type text is the registry's full resource name for the given type.
            return new Table { Id = id, Type = ModelRegistry.LookupResourceFullName(type, false) };
        }

        public static Table CreateTable(TableDefinition tableDefinition)
        {
            // Id and Type come from the definition, and the columns supply the column names.
            return new Table { Id = tableDefinition.ID, Type = tableDefinition.Type }.SetColumnNames(tableDefinition.Columns);
        }

        public static TableBase CreateTableBase(IEnumerable<ITableDefinitionColumnBase> columns)
        {
            return new TableBase().SetColumnNames(columns);
        }

        private static T SetColumnNames<T>(this T tableBase, IEnumerable<ITableDefinitionColumnBase> columns) where T : TableBase
        {
            // Replaces any existing column names with the column names in enumeration order.
            tableBase.ColumnNames = columns.Select(column => column.Name).ToList();

            return tableBase;
        }

        /// <summary>
        /// Without rows, each row list is copied but the cell objects themselves are shared with
        /// the source; a supplied matrix is used as given, and the column name list is always a new
        /// list.
        /// </summary>
        public static Table Clone(this Table table, Matrix<object> rows = null)
        {
            return new Table
            {
                Id = table.Id,
                Type = table.Type,
                ColumnNames = new List<string>(table.ColumnNames),
                Rows = rows ?? new Matrix<object>(table.Rows.Select(row => new List<object>(row)))
            };
        }
    }
}
