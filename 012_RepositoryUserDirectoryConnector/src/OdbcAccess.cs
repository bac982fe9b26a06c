/*
 * Presets the visible connection string and the table names Users and Attributes, and makes the
 * user id filter use LCASE in place of LOWER.
 */
using Garvovex.Sense.UserDirectoryConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Repository.Localization;

namespace Repository.UserDirectoryConnectors.ODBC
{
    public class OdbcAccess : ODBC
    {
        public OdbcAccess()
        {
            VisibleConnectionString.Value = "Driver={Microsoft Access Driver (*.mdb, *.accdb)};DBQ=C:\\Database.accdb";
            UsersTableName.Value = "Users";
            AttributesTableName.Value = "Attributes";
        }
        public override string UserDirectoryTypeLocalizedName
        {
            get { return QRS.repository_userdirectoryconnectors_odbc_access_userdirectorytype; }
        }

        /// <summary>
        /// Strips the 'LOWER(' prefix and the ')' suffix, 7 characters in all, from the base
        /// expression: 'LOWER(b.userid)' has '(' at index 5, so Substring(6, 8) gives 'b.userid',
        /// which becomes 'LCASE(b.userid)'.
        /// </summary>
        public override string BuildColumnFilter(IDbCommand command, string columnName, IList<string> filters)
        {
            var i = columnName.IndexOf("(", StringComparison.Ordinal);
            columnName = columnName.Substring(i + 1, columnName.Length - 7);
            return base.BuildColumnFilter(command, string.Format(CultureInfo.CurrentUICulture, "LCASE({0})", columnName),
                filters);
        }
    }
}
