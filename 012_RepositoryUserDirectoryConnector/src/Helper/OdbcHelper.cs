/*
 * Decides whether all requested table names appear in driver metadata tables, reading TABLE_NAME
 * and TABLE_SCHEM from each row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System;

namespace Repository.UserDirectoryConnectors.ODBC.Helper
{
    public static class OdbcHelper
    {
        /// <summary>
        /// Names that are duplicated or blank fail at once. Each name, with brackets stripped,
        /// starts unmatched; a row matches a name written as 'schema.table', or a bare name when
        /// the row's schema is empty or dbo, so 'Users' matches a dbo/Users row but not a
        /// sales/Users row. It returns true as soon as every name has matched and false after all
        /// rows otherwise, and the matching is case-sensitive.
        /// </summary>
        public static bool TablesExists(List<string> tableNames, IList<IDataTableWrapper> dataTables)
        {
            if (tableNames.Distinct().Count() != tableNames.Count() || tableNames.Any(string.IsNullOrWhiteSpace))
            {
                return false;
            }

            var dictionaryTablesIsChecked = tableNames.Select(StripEnclosingBrackets)
                .ToDictionary(s => s, s => false);

            foreach (var dataTable in dataTables)
            {
                foreach (var row in dataTable.Rows)
                {
                    var tableName = SafeGetRowValue(row, "TABLE_NAME");
                    var schema = SafeGetRowValue(row, "TABLE_SCHEM");
                    var schemaTable = schema + "." + tableName;

                    var containsSchemaTable = dictionaryTablesIsChecked.ContainsKey(schemaTable);
                    var containsTableName = dictionaryTablesIsChecked.ContainsKey(tableName) &&
                                            (string.IsNullOrEmpty(schema) || IsDefaultSchema(schema));

                    if (containsSchemaTable || containsTableName)
                    {
                        dictionaryTablesIsChecked[containsSchemaTable ? schemaTable : tableName] = true;
                        if (dictionaryTablesIsChecked.Values.All(t => t))
                            return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Removes one pair of enclosing brackets, so '[Sheet1$]' becomes 'Sheet1$'; names of three
        /// characters or fewer, such as '[a]', are kept as they are.
        /// </summary>
        private static string StripEnclosingBrackets(string name)
        {
            if (name.StartsWith("[") && name.EndsWith("]") && name.Length > 3)
            {
                return name.Substring(1, name.Length - 2);
            }
            return name;
        }

        /// <summary>
        /// Yields an empty string when the column is missing instead of throwing; a present but
        /// non-string value still comes back null from the wrapper.
        /// </summary>
        private static string SafeGetRowValue(IDataRowWrapper row, string key)
        {
            var value = "";
            try
            {
                value = row[key];
            }
            catch
            {
            }
            return value;
        }

        private static bool IsDefaultSchema(string schemaName)
        {
            return !string.IsNullOrEmpty(schemaName) &&
                   string.Compare(schemaName, "dbo", StringComparison.InvariantCultureIgnoreCase) == 0;
        }
    }
}
