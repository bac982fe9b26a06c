/*
 * Supplies the ODBC parts the base connector leaves abstract: connections are built from the
 * concatenated connection string, and table existence is checked against the driver's metadata.
 * The driver-specific subclasses then only preset settings or adjust the SQL.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using Repository.UserDirectoryConnectors.ODBC.Helper;
using Repository.Localization;

namespace Repository.UserDirectoryConnectors.ODBC
{
    public class ODBC : DataBaseConnector, Garvovex.Sense.UserDirectoryConnector.IUserDirectoryConnector
    {
        /// <summary>
        /// Empty default, read by the base constructor when it builds the user directory name
        /// setting.
        /// </summary>
        public override string DefaultUserDirectoryName
        {
            get { return ""; }
        }

        public override IDbConnection CreateConnection()
        {
            return CreateOdbcConnection();
        }

        /// <summary>
        /// Opens its own connection and passes both the Tables and Views collections, so a view can
        /// stand in for either table.
        /// </summary>
        public override bool ValidateTableNames(List<string> tableNames)
        {
            using (var conn = (OdbcConnection)CreateConnection())
            {
                conn.Open();
                var dataTables = new List<IDataTableWrapper>
                {
                    new DataTableWrapper(conn.GetSchema(OdbcMetaDataCollectionNames.Tables)),
                    new DataTableWrapper(conn.GetSchema(OdbcMetaDataCollectionNames.Views))
                };

                return OdbcHelper.TablesExists(tableNames, dataTables);
            }
        }

        private OdbcConnection CreateOdbcConnection()
        {
            return new OdbcConnection(ConnectionString);
        }
        public virtual string UserDirectoryTypeLocalizedName
        {
            get { return QRS.repository_userdirectoryconnectors_ODBC_userdirectorytype; }
        }
    }
}
