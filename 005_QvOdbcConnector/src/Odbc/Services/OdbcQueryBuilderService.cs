using System.Collections.Generic;
using System.Linq;
using Garvovex.Connectors.Common.Services;

namespace Garvovex.Connectors.Odbc.Services
{
    /// <summary>
    /// A SELECT of the given fields (all when none) from owner.table, names in ODBC's double quotes.
    /// </summary>
    public class OdbcQueryBuilderService : IQueryBuilderService
    {
        public string BuildSelect(string owner, string table, IEnumerable<string> fields)
        {
            var columns = fields.Select(Quote).ToList();
            var source = string.IsNullOrEmpty(owner) ? Quote(table) : Quote(owner) + "." + Quote(table);
            return "SELECT " + (columns.Count == 0 ? "*" : string.Join(", ", columns)) + " FROM " + source;
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
