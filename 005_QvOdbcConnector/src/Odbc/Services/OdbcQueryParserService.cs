using System;
using Garvovex.Connectors.Common.Services;

namespace Garvovex.Connectors.Odbc.Services
{
    /// <summary>
    /// The engine sends its load statement as written in the script ("SQL SELECT ...;"): the query is
    /// what follows the SQL keyword, without the closing semicolon.
    /// </summary>
    public class OdbcQueryParserService : IQueryParserService
    {
        public string Parse(string statement)
        {
            var query = statement.Trim().TrimEnd(';').TrimEnd();
            if (query.StartsWith("SQL", StringComparison.OrdinalIgnoreCase) && query.Length > 3 && char.IsWhiteSpace(query[3]))
            {
                query = query.Substring(4).TrimStart();
            }

            return query;
        }
    }
}
