/*
 * Presets a connection string that uses Trusted_Connection, plus the table names Table1 and
 * Table2; all query and validation behavior comes unchanged from ODBC.
 */
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Localization;

namespace Repository.UserDirectoryConnectors.ODBC
{
    public class OdbcSql : ODBC
    {
        public OdbcSql()
        {
            VisibleConnectionString.Value = "Driver={SQL Server Native Client 10.0};Server=.\\SQLEXPRESS;Database=Test;Trusted_Connection=yes;";
            UsersTableName.Value = "Table1";
            AttributesTableName.Value = "Table2";
        }
        public override string UserDirectoryTypeLocalizedName
        {
            get { return QRS.repository_userdirectoryconnectors_odbc_sql_userdirectorytype; }
        }
    }
}
