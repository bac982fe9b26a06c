/*
 * Turns two database tables into user-directory entities through ADO.NET interfaces: a users table
 * with userid and name, and an attributes table with userid, type and value. Settings live in
 * UdcSetting objects that GetConfiguration exposes. Setup must run first: it checks that a
 * connection opens, that both tables exist (through the subclass's ValidateTableNames) and that
 * each expected column can be selected, and only then marks the connector operational. SyncUsers
 * then joins the two tables, optionally filtered by user id in chunks, and folds the rows into one
 * entity per user id. Subclasses supply the connection and may replace the SQL templates or the
 * filter syntax.
 */
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Localization;
using Repository.UserDirectoryConnectors.ODBC.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Repository.UserDirectoryConnectors.ODBC
{
    public abstract class DataBaseConnector
    {
        /// <summary>
        /// Null until Setup stores it, so Log silently drops any message written before then.
        /// </summary>
        private Logger _logger;
        #region Constants

        private const string USER_DIRECTORY_NAME = "User directory name";

        private const string USERS_TABLE_NAME = "Users table";
        private const string ATTRIBUTES_TABLE_NAME = "Attributes table";
        private const string VISIBLE_CONNECTION_STRING = "Connection string part 1";
        private const string SECRET_CONNECTION_STRING = "Connection string part 2 (secret)";
        private const string SYNCH_TIMEOUT = "Synchronization timeout in seconds";

        private const string DEFAULT_USERS_TABLE_NAME = "";
        private const string DEFAULT_ATTRIBUTES_TABLE_NAME = "";
        private const string DEFAULT_VISIBLE_CONNECTION_STRING = "";
        private const string DEFAULT_SECRET_CONNECTION_STRING = "";
        /// <summary>
        /// Default timeout; SyncUsers parses it with int.Parse for every chunk, so a stored value
        /// that isn't a number makes the sync throw.
        /// </summary>
        private const string DEFAULT_SYNCH_TIMEOUT = "240";

        /// <summary>
        /// These column names serve both the field probes and the sync query; the join uses
        /// COLUMN_USERID on both sides, so the attributes table's key column must also be named
        /// userid.
        /// </summary>
        private const string COLUMN_USERID = "userid";
        private const string COLUMN_NAME = "name";
        private const string COLUMN_ATTR_USERID = "userid";
        private const string COLUMN_ATTR_TYPE = "type";
        private const string COLUMN_ATTR_VALUE = "value";

        /// <summary>
        /// Ordinals into each sync result row, matching the column order of BUILDCOMMAND_STRING, so
        /// the two must change together.
        /// </summary>
        private const int FIELD_INDEX_USERID = 0;
        private const int FIELD_INDEX_FULLNAME = 1;
        private const int FIELD_INDEX_ATTRIBUTE_TYPE = 2;
        private const int FIELD_INDEX_ATTRIBUTE_VALUE = 3;

        /// <summary>
        /// Upper bound on user ids per query, since each chunk becomes one command with that many
        /// '?' parameters; for example, 120 ids run as queries of 50, 50 and 20.
        /// </summary>
        private const int FILTER_CHUNK_SIZE = 50;

        #endregion

        #region Settings

        private readonly UdcSetting UserDirectoryNameSetting;

        public abstract string DefaultUserDirectoryName { get; }
        /// <summary>
        /// Built in the constructor because its default comes from the abstract
        /// DefaultUserDirectoryName, which a field initializer cannot call; the override runs
        /// before any subclass constructor body.
        /// </summary>
        protected DataBaseConnector()
        {
            UserDirectoryNameSetting = new UdcSetting(
                USER_DIRECTORY_NAME,
                ConnectionCategory,
                _ => QRS.repository_userdirectoryconnectors_odbc_userdirectoryname_setting,
                false,
                valueFormat: SettingType.TEXTBOX,
                DefaultUserDirectoryName,
                false
                );
        }

        /// <summary>
        /// Returns a resolver that ignores its culture argument, so every connection setting shares
        /// one category label.
        /// </summary>
        private static Func<CultureInfo, string> ConnectionCategory
        {
            get { return _ => QRS.repository_userdirectoryconnectors_conn_category; }
        }

        /// <summary>
        /// Returns the setting itself and relies on an implicit conversion from UdcSetting to
        /// string.
        /// </summary>
        public string UserDirectoryName
        {
            get { return UserDirectoryNameSetting; }
        }

        #endregion

        /// <summary>
        /// Set to true only at the end of a successful Setup and never reset; SyncUsers refuses to
        /// run until then.
        /// </summary>
        public bool IsOperational { get; private set; }

        #region Connection string and data access query formatting settings

        /// <summary>
        /// Mutable protected fields so subclass constructors can swap in driver-specific quoting;
        /// table names are inserted as text, not as parameters.
        /// </summary>
        protected string TESTFIELDS_STRING = "SELECT {0} FROM {1}";
        /// <summary>
        /// The attributes table (a) is right-joined to the users table (b), so every user row
        /// appears even without attributes, with null type and value; for example it expands to
        /// SELECT b.userid, name, type, value FROM Attributes a RIGHT JOIN Users b ON a.userid =
        /// b.userid.
        /// </summary>
        protected string BUILDCOMMAND_STRING = "SELECT b.{0}, {1}, {2}, {3} FROM {4} a RIGHT JOIN {5} b ON a.{6} = b.{7}";

        protected readonly UdcSetting UsersTableName = new UdcSetting(
                USERS_TABLE_NAME,
                ConnectionCategory,
                _ => QRS.repository_userdirectoryconnectors_odbc_usertablename_setting,
                valueProtected: false,
                valueFormat: SettingType.TEXTBOX,
                DEFAULT_USERS_TABLE_NAME,
                true);

        protected readonly UdcSetting AttributesTableName = new UdcSetting(
                ATTRIBUTES_TABLE_NAME,
                ConnectionCategory,
                _ => QRS.repository_userdirectoryconnectors_odbc_attributestablename_setting,
                valueProtected: false,
                valueFormat: SettingType.TEXTBOX,
                DEFAULT_ATTRIBUTES_TABLE_NAME,
                true);

        protected readonly UdcSetting VisibleConnectionString = new UdcSetting(
                VISIBLE_CONNECTION_STRING,
                ConnectionCategory,
                _ => QRS.repository_userdirectoryconnectors_odbc_visibleconnectionstring_setting,
                valueProtected: false,
                valueFormat: SettingType.TEXTBOX,
                DEFAULT_VISIBLE_CONNECTION_STRING,
                true);

        /// <summary>
        /// The only setting created with valueProtected true; ConnectionString appends it to the
        /// visible part.
        /// </summary>
        protected readonly UdcSetting SecretConnectionString = new UdcSetting(
            SECRET_CONNECTION_STRING,
            ConnectionCategory,
            _ => QRS.repository_userdirectoryconnectors_odbc_secretconnectionstring_setting,
            valueProtected: true,
            valueFormat: SettingType.TEXTBOX,
            DEFAULT_SECRET_CONNECTION_STRING,
            true);

        protected readonly UdcSetting SynchTimeout = new UdcSetting(
                SYNCH_TIMEOUT,
                ConnectionCategory,
                _ => QRS.repository_userdirectoryconnectors_odbc_synctimeout_setting,
                valueProtected: false,
                valueFormat: SettingType.NUMERIC,
                DEFAULT_SYNCH_TIMEOUT,
                true);

        /// <summary>
        /// Plain concatenation with no separator, so the visible part must end where the secret
        /// part can begin, e.g. with a ';' before the remaining key=value pairs.
        /// </summary>
        protected string ConnectionString
        {
            get { return VisibleConnectionString + SecretConnectionString; }
        }
        #endregion

        #region UserDirectoryConnector_implementation

        /// <summary>
        /// Keys results by user id, so rows from every chunk and every attribute row of one user
        /// merge into a single entity; an empty filter list yields one unfiltered query. Any
        /// failure is logged and rethrown unchanged.
        /// </summary>
        public IList<UdcEntity> SyncUsers(params string[] usersToFilterOn)
        {
            var users = new Dictionary<string, UdcEntity>();
            try
            {
                if (!IsOperational)
                {
                    throw new Exception(string.Format(CultureInfo.CurrentUICulture,
                        QRS.repository_userdirectoryconnectors_odbc_databaseconnector_no_operational_configuration));
                }

                // One connection serves all chunk queries; each chunk gets a new command so
                // parameters from earlier chunks don't carry over.
                using (var conn = CreateConnection())
                {
                    conn.Open();

                    foreach (var filterChunk in GetFilterChunks(usersToFilterOn, FILTER_CHUNK_SIZE))
                        using (var command = conn.CreateCommand())
                        {
                            Log(LogType.DEBUG, "ODBC dataReader have been successfully created");
                            // The table-name settings reach BuildCommand through UdcSetting's
                            // string conversion.
                            BuildCommand(command,
                                int.Parse(SynchTimeout),
                                UsersTableName,
                                AttributesTableName,
                                filterChunk.ToList());
                            
                            using (var dataReader = command.ExecuteReader())
                            {
                                while (dataReader.Read())
                                    AddUser(users, dataReader);
                            }
                        }
                }
            }
            catch (Exception exception)
            {
                Log(LogType.ERROR, exception.Message);
                throw;
            }

            return users.Values.ToList();
        }

        /// <summary>
        /// Only user ids are bound as parameters: with filters ['Bob', 'ann'] the text gains '
        /// WHERE LOWER(b.userid) = ? OR LOWER(b.userid) = ?' bound to 'bob' and 'ann', which makes
        /// the match case-insensitive.
        /// </summary>
        private void BuildCommand(IDbCommand command, int commandTimeout, string usersTableName, string attributesTableName, IList<string> filters)
        {
            var commandString = string.Format(CultureInfo.CurrentUICulture,
                BUILDCOMMAND_STRING,
                COLUMN_USERID,
                COLUMN_NAME,
                COLUMN_ATTR_TYPE,
                COLUMN_ATTR_VALUE,
                attributesTableName,
                usersTableName,
                COLUMN_USERID,
                COLUMN_USERID);

            // A null or empty chunk adds no WHERE clause; this is how the single empty chunk from
            // GetFilterChunks fetches all users.
            if (filters != null && filters.Count > 0)
            {
                // The column side is lowercased; the filter values are lowercased before binding.
                commandString += BuildColumnFilter(command, string.Format(CultureInfo.CurrentUICulture, "LOWER(b.{0})", COLUMN_USERID), filters.Select(f => f?.ToLowerInvariant()).ToList());
            }

            Log(LogType.INFO, $"SQL command '{commandString}' built");

            command.CommandText = commandString;
            command.CommandTimeout = commandTimeout;
            command.CommandType = CommandType.Text;
        }
        /// <summary>
        /// Appends one 'column = ?' term per filter, joined by OR, and adds each parameter in the
        /// same pass so the i-th '?' lines up with the i-th parameter. Callers pass only non-empty
        /// lists, since an empty one returns just ' WHERE'. It is virtual so a driver can rewrite
        /// the column expression.
        /// </summary>
        public virtual string BuildColumnFilter(IDbCommand command, string columnName, IList<string> filters)
        {
            string result = " WHERE";

            for (var i = 0; i < filters.Count; i++)
            {
                string filter = filters[i];
                result += string.Format(CultureInfo.CurrentUICulture, "{0} {1} = ?", i == 0 ? string.Empty : " OR",
                    columnName);
                IDbDataParameter parameter = CreateCommandParameter(command, filter, i);
                command.Parameters.Add(parameter);
            }

            return result;
        }
        private IDbDataParameter CreateCommandParameter(IDbCommand command, string parameterValue, int parameterIndex)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = string.Format(CultureInfo.CurrentUICulture, "@ParameterValue{0}", parameterIndex);
            parameter.Value = parameterValue;
            return parameter;
        }
        /// <summary>
        /// The six settings in a fixed order, each the same instance the connector reads from.
        /// </summary>
        public IEnumerable<UdcSetting> GetConfiguration()
        {
            return new List<UdcSetting> 
            {
                UserDirectoryNameSetting,
                UsersTableName,
                AttributesTableName,
                VisibleConnectionString,
                SecretConnectionString,
                SynchTimeout
            };
        }

        /// <summary>
        /// Checks run in the order connection, tables, fields, and each one throws on failure, so
        /// this returns true or throws and never returns false. The logger is stored first so the
        /// checks can log.
        /// </summary>
        public bool Setup(Logger logger)
        {
            _logger = logger;
            TestConnection();
            TestTables();
            TestFields(UsersTableName, AttributesTableName);

            IsOperational = true;

            return IsOperational;
        }
        /// <summary>
        /// Five single-column probes: two on the users table and three on the attributes table.
        /// </summary>
        private void TestFields(string usersTableName, string attributesTableName)
        {
            TestField(usersTableName, COLUMN_USERID);
            TestField(usersTableName, COLUMN_NAME);

            TestField(attributesTableName, COLUMN_ATTR_USERID);
            TestField(attributesTableName, COLUMN_ATTR_TYPE);
            TestField(attributesTableName, COLUMN_ATTR_VALUE);
        }

        /// <summary>
        /// Executes 'SELECT field FROM table' and closes the reader unread, so a missing table or
        /// column makes execution throw. Each probe opens its own connection, and a failure is
        /// logged and rethrown wrapping the original.
        /// </summary>
        private void TestField(string tableName, string fieldName)
        {
            try
            {
                using (var conn = CreateConnection())
                {
                    using (var command = conn.CreateCommand())
                    {
                        conn.Open();

                        command.CommandText = string.Format(TESTFIELDS_STRING, fieldName, tableName);

                        using (command.ExecuteReader())
                        {
                        }

                        Log(LogType.DEBUG, "The " + fieldName + " field of the " + tableName + " table is verified successfully.");
                    }
                }
            }
            catch (Exception exception)
            {
                var message = string.Format(
                    CultureInfo.CurrentUICulture,
                    QRS.repository_userdirectoryconnectors_odbc_databaseconnector_field_and_table_access_error,
                    fieldName,
                    tableName,
                    exception.Message
                    );
                Log(LogType.ERROR, message);
                throw new Exception(message, exception);
            }
        }

        /// <summary>
        /// Blank names are rejected before the driver is asked. Exceptions thrown inside the try
        /// reach the outer catch, are logged a second time and rewrapped, so callers see the
        /// validation-error message with the specific one as inner exception.
        /// </summary>
        private void TestTables()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(UsersTableName) || string.IsNullOrWhiteSpace(AttributesTableName))
                {
                    var message = string.Format(CultureInfo.CurrentUICulture, QRS.repository_userdirectoryconnectors_odbc_databaseconnector_table_names_are_empty);

                    Log(LogType.ERROR, message);
                    throw new Exception(message);
                }
                if (ValidateTableNames(new List<string> {UsersTableName, AttributesTableName}))
                    Log(LogType.DEBUG, "Tables verified.");
                else
                {
                    var message = string.Format(CultureInfo.CurrentUICulture,
                        QRS.repository_userdirectoryconnectors_odbc_databaseconnector_expected_tables_not_present,
                        UsersTableName, AttributesTableName);
                    Log(LogType.ERROR, message);
                    throw new Exception(message);
                }
            }
            catch (Exception exception)
            {
                var message = string.Format(CultureInfo.CurrentUICulture, QRS.repository_userdirectoryconnectors_odbc_databaseconnector_tables_validation_error, exception.Message);
                Log(LogType.ERROR, message);
                throw new Exception(message, exception);
            }
        }
        /// <summary>
        /// Returns whether every name is found in the data source.
        /// </summary>
        public abstract bool ValidateTableNames(List<string> tableNames);

        /// <summary>
        /// Only opens and closes a connection; the original exception is kept as the inner
        /// exception of the localized one.
        /// </summary>
        private void TestConnection()
        {
            try
            {
                using (var conn = CreateConnection())
                {
                    Log(LogType.DEBUG, "Connection creation verified.");
                    conn.Open();
                    Log(LogType.DEBUG, "Connection open verified.");
                }
            }
            catch (Exception exception)
            {
                var message = string.Format(CultureInfo.CurrentUICulture, QRS.repository_userdirectoryconnectors_odbc_databaseconnector_connection_error);
                Log(LogType.ERROR, message);
                throw new Exception(message, exception);
            }
        }
        
        public void Dispose()
        {
        }

        #endregion
        /// <summary>
        /// Every caller opens the returned connection itself and disposes it in a using block.
        /// </summary>
        public abstract IDbConnection CreateConnection();

        internal void Log(LogType type, string msg)
        {
            _logger?.Invoke(type, msg);
        }

        /// <summary>
        /// The first row seen for a user id creates the entity and fixes its full name, and later
        /// rows only add attributes. Rows with a null id are skipped, and a null or empty type (as
        /// for a user with no attribute rows under the right join) adds no attribute. A null value
        /// becomes an empty string.
        /// </summary>
        private static void AddUser(Dictionary<string, UdcEntity> users, IDataRecord reader)
        {
            var userName = GetFieldStringValue(reader, FIELD_INDEX_USERID);
            var userFullName = GetFieldStringValue(reader, FIELD_INDEX_FULLNAME);
            var attributeType = GetFieldStringValue(reader, FIELD_INDEX_ATTRIBUTE_TYPE);
            var attributeValue = GetFieldStringValue(reader, FIELD_INDEX_ATTRIBUTE_VALUE);

            if (userName != null)
            {
                if (!users.ContainsKey(userName))
                {
                    users.Add(
                        userName,
                        new UdcEntity
                        {
                            Account = userName,
                            FullName = userFullName,
                            Attributes = new HashSet<UdcAttribute>()
                        });
                }

                if (!string.IsNullOrEmpty(attributeType))
                {
                    users[userName]
                        .Attributes.Add(new UdcAttribute(attributeType, attributeValue ?? string.Empty));
                }
            }
        }

        /// <summary>
        /// DBNull maps to null; any other value goes through ToString and Trim, so ' bob ' keys the
        /// same user as 'bob'.
        /// </summary>
        private static string GetFieldStringValue(IDataRecord dataRecord, int ordinal)
        {
            return !dataRecord.IsDBNull(ordinal) ? dataRecord.GetValue(ordinal).ToString().Trim() : null;
        }

        /// <summary>
        /// Groups filters by index / chunkSize, so indexes 0–49 form chunk 0 and 50–99 form chunk
        /// 1. With no filters it returns one empty chunk, so SyncUsers still runs exactly one
        /// query.
        /// </summary>
        private static IEnumerable<IEnumerable<string>> GetFilterChunks(IList<string> filters, int chunkSize)
        {
            return filters.Any()
                ? filters.Select((x, i) => new {index = i, value = x}).GroupBy(x => x.index / chunkSize)
                    .Select(x => x.Select(v => v.value))
                : new List<IList<string>> {new List<string>()};
        }
    }
}
