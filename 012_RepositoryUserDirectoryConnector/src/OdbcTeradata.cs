/*
 * Changes only the SQL templates: the type and value columns are double-quoted in the sync query,
 * as is every probed field name in Setup. base() has already run, and both templates are read only
 * later.
 */
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Localization;

namespace Repository.UserDirectoryConnectors.ODBC
{
    public class OdbcTeradata : ODBC
    {
        public OdbcTeradata()
            : base()
        {
            TESTFIELDS_STRING = "SELECT \"{0}\" FROM {1}";
            BUILDCOMMAND_STRING = "SELECT b.{0}, {1}, \"{2}\", \"{3}\" FROM {4} a RIGHT JOIN {5} b ON a.{6} = b.{7}";
        }
        public override string UserDirectoryTypeLocalizedName
        {
            get { return QRS.repository_userdirectoryconnectors_odbc_teradata_userdirectorytype; }
        }
    }
}
