/*
 * Parses a function column definition such as "count(A, B)", "min(Model.Prop)" or
 * "max(Model.Prop)" into a function name and parameter list. Any definition that is not a function
 * column, is malformed, names an unknown function or refers to something ModelRegistry does not
 * recognise as a model type gives null. Parameters are stored trimmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model;

namespace Repository.Domain.Util
{
    public class TableColumnFunction
    {
        public TableColumnFunction(TableColumnFunctionName name)
        {
            Name = name;
            Parameters = new List<string>();
        }

        public TableColumnFunctionName Name { get; private set; }
        public List<string> Parameters { get; private set; }

        /// <summary>
        /// Returns null rather than throwing for any definition it cannot accept.
        /// </summary>
        public static TableColumnFunction Get(ITableDefinitionColumnBase tableColumn)
        {
            if (tableColumn.ColumnType != ColumnTypeEnum.Function)
            {
                return null;
            }

            string definition = tableColumn.Definition.Trim();

            // Cheap sanity test
            if (definition.IndexOf("(", StringComparison.Ordinal) == -1 || !definition.EndsWith(")", StringComparison.Ordinal))
            {
                return null;
            }

            // Split function and parameter list
            var splits = definition.Substring(0, definition.Length - 1).Split(new[] { '(' }, StringSplitOptions.RemoveEmptyEntries);

            // Happens for "()", since both pieces of "(" are empty and removed.
            if (splits.Length == 0)
            {
                return null;
            }

            TableColumnFunction result = null;

            // Function names match case-insensitively; any other name leaves result null.
            switch (splits[0].ToLowerInvariant())
            {
                case "count":
                    {
                        if (splits.Length < 2)
                        {
                            return null;
                        }

                        // Count_Function_With_More_Than_One_Parameter
                        result = new TableColumnFunction(TableColumnFunctionName.Count);
                        // "count(Order, Line)" gives the parameters "Order" and "Line".
                        result.Parameters.AddRange(splits[1].Trim().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()));

                        // "count( )" trims to an empty parameter list, which is rejected.
                        if (result.Parameters.Count == 0)
                        {
                            return null;
                        }

                        // Verify all parameters are model names
                        if (result.Parameters.Any(parameter => !ModelRegistry.IsModelType(parameter)))
                        {
                            return null;
                        }

                        break;
                    }
                case "min":
                case "max":
                    {
                        if (splits.Length < 2)
                        {
                            return null;
                        }

                        var parameterList = splits[1].Trim().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim());
                        // An empty list, e.g. for "min( )", yields null.
                        string parameter = parameterList.FirstOrDefault();

                        if (parameter == null)
                        {
                            return null;
                        }

                        // Only the first parameter is kept; any further ones are dropped.
                        result = new TableColumnFunction(splits[0].ToLowerInvariant() == "min" ? TableColumnFunctionName.Min : TableColumnFunctionName.Max);
                        result.Parameters.Add(parameter);

                        // Make sure parameter is model.propertyname
                        int separatorIndex = parameter.LastIndexOf(".", StringComparison.Ordinal);
                        if (separatorIndex < 0 || !ModelRegistry.IsModelType(parameter.Substring(0, separatorIndex)))
                        {
                            return null;
                        }

                        break;
                    }
            }

            return result;
        }
    }
}
