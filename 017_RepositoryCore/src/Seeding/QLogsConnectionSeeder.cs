using System;
using System.Data.Common;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Logging.Configuration;
using Repository.Core.Security;
using Repository.Core.Seeding.Support;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    //
    // Seeds a data connection to QLogs that can be used by monitoring applications.
    // Reader credentials are read from the protected section in sense.exe.config,
    // this section is provisioned during installation.
    // This seeder is executed on installs, upgrades and seed data upgrades
    // QLog creds can get reprovisioned at any time, including upgrades (like during 3.1 -> 3.2)
    // so we always need to check and validate if a QLogs connection already exists.
    //
    public class QLogsConnectionSeeder : ISeeder
    {
        private readonly IModelRepository<DataConnection> _dataConnectionRepository;
        private readonly IPrivileges _privileges;
        private readonly ICreationHelper _creationHelper;
        private readonly IQLogsConnectionStringProvider _connectionStringProvider;
        private readonly IQSLog _systemLog;

        private const int DEFAULT_FETCH_AS_TIMESTAMP = 1;
        private const int DEFAULT_MAX_VARCHAR_SIZE = 262144;
        private const String DEFAULT_DRIVER = "postgres";
        private const String DEFAULT_PROVIDER = "QvOdbcConnectorPackage.exe";
        private const String QLOGS_READER_CONNECTION_NAME = "QLogs";
        private const String HOST_KEY = "host";
        private const String PORT_KEY = "port";
        private const String DB_KEY = "database";
        private const String PASSWORD_KEY = "password";
        private const String USER_KEY = "User ID";

        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly Guid _qLogsReaderConnectionId = Guid.Parse("A6261E01-302F-4E3F-8FB9-CB6A447C591A");

        public QLogsConnectionSeeder(IPrivileges privileges, IModelRepository<DataConnection> dataConnectionRepository, ICreationHelper creationHelper, IQLogsConnectionStringProvider connectionStringProvider, IQSLogManager logManager)
        {
            _privileges = privileges;
            _dataConnectionRepository = dataConnectionRepository;
            _creationHelper = creationHelper;
            _connectionStringProvider = connectionStringProvider;
            _systemLog = logManager.GetLogger(Facility.System, _declaringType);
        }

        public string Name
        {
            get
            {
                return "QLogs reader connection for monitoring applications";
            }
        }

        public int Priority()
        {
            return 9;
        }

        /// <summary>
        /// On upgrades an existing connection is only reconciled. If it is missing, it falls
        /// through to creation. A run that is none of the three version cases returns true without
        /// doing anything.
        /// </summary>
        public bool Seed(VersionInfo versionInfo)
        {
            using (_privileges.ElevatePrivileges())
            {
                //Already seeded, verify it is up to date for upgrades
                if (versionInfo.IsSeedDataUpgrade || versionInfo.IsProductUpgrade)
                {
                    var dataConnection = _dataConnectionRepository.GetOrDefault(_qLogsReaderConnectionId);
                    if (dataConnection != null)
                    {
                        return UpdateQLogsConnection(dataConnection);
                    }
                }

                //Seeds on install, upgrade and seed data upgrade
                if (versionInfo.IsNewInstallation || versionInfo.IsSeedDataUpgrade || versionInfo.IsProductUpgrade)
                {
                    // Builder keys are case-insensitive, so "host" and "HOST" resolve to the same
                    // entry.
                    var decryptedBuilder = new DbConnectionStringBuilder();
                    {
                        if (!GetDataConnectionStringFromProvider(decryptedBuilder))
                        {
                            _systemLog.Error("QLogs data connection seeding failed.");
                            return false;
                        }

                        //Seed connection
                        var dataConnection = new DataConnection
                        {
                            ID = _qLogsReaderConnectionId,
                            EngineObjectId = _qLogsReaderConnectionId.ToString(),
                            Type = DEFAULT_PROVIDER,
                            Name = QLOGS_READER_CONNECTION_NAME,
                            Connectionstring = ConvertToDataConnectionString(decryptedBuilder),
                            Username = decryptedBuilder[USER_KEY] as string,
                            Password = decryptedBuilder[PASSWORD_KEY] as string
                        };

                        _creationHelper.AddOrUpdateById(dataConnection);

                        _systemLog.Info("Successfully created data connection.");
                    }
                }
            }
            return true;
        }
       
        //
        // Converts a db connection string bulder with QLogs database settings
        // into text format that QVODBC connectors understand.
        // Expected format is an ODBC VALUE or FILEDSN CUSTOM CONNECT STRING:
        // CUSTOM CONNECT TO myconfig
        //
        //"provider=QvOdbcConnectorPackage.exe;driver=postgres;host=localhost;port=20100;db=QLogs;FetchTSWTZasTimestamp=1;MaxVarcharSize=262144;";
        //
        //
        private string ConvertToDataConnectionString(DbConnectionStringBuilder builder)
        {
            if (builder != null)
            {
                // Port is read with "as string". A missing or non-string value formats as empty
                // text, for example "host=h;port=;".
                return string.Format(CultureInfo.CurrentCulture, "CUSTOM CONNECT TO \"provider={0};driver={1};host={2};port={3};db={4};FetchTSWTZasTimestamp={5};MaxVarcharSize={6};\"", DEFAULT_PROVIDER, DEFAULT_DRIVER, builder[HOST_KEY] as string, builder[PORT_KEY] as string, builder[DB_KEY] as string, DEFAULT_FETCH_AS_TIMESTAMP, DEFAULT_MAX_VARCHAR_SIZE);
            }

            return string.Empty;
        }

        //
        // Reads the reader QLogs connection from our configuration.
        // The credentials are used by this seeder and by Monitoring Apps, including Operational Monitoring
        //
        private Boolean GetDataConnectionStringFromProvider(DbConnectionStringBuilder builder)
        {
            if (builder == null) { return false; }

            //Fetch encrypted reader connection string         
            var qlogsEncryptedReaderConnectionString = _connectionStringProvider.GetConnectionString(QLogsUser.Reader);
            if (string.IsNullOrEmpty(qlogsEncryptedReaderConnectionString))
            {
                _systemLog.Error("Failed to fetch a valid reader connection string.");
                return false;
            }

            //Decrypt
            string decryptedReaderConnectionString;
            try
            {
                // The data is Base64 text protected with the LocalMachine scope, so it can only be
                // decrypted on the machine that protected it. The plaintext is UTF-16
                // (Encoding.Unicode).
                var unprotected = ProtectedData.Unprotect(Convert.FromBase64String(qlogsEncryptedReaderConnectionString), null, DataProtectionScope.LocalMachine);
                decryptedReaderConnectionString = Encoding.Unicode.GetString(unprotected);
            }
            catch (Exception exception)
            {
                _systemLog.Error("Failed to decrypt reader connection string.", exception);
                return false;
            }

            // Malformed connection-string text throws ArgumentException here, which is not caught.
            builder.ConnectionString = decryptedReaderConnectionString;

            //Verify executable connection string 
            if (!builder.ContainsKey(HOST_KEY) || !builder.ContainsKey(PORT_KEY) || !builder.ContainsKey(USER_KEY) || !builder.ContainsKey(PASSWORD_KEY) || !builder.ContainsKey(DB_KEY))
            {
                _systemLog.Error("Found invalid reader connection string. Missing required keys.");
                return false;
            }

            return true;
        }

        //
        // Validates and updates the QLogs connection.
        // QLogs connections can be reconfigured with a new host, port or credentials.
        // If the user is upgrading from v3.1 to v3.2 then we will update the obsolete, non secure, host and connection string <host> tags.
        //
        private Boolean UpdateQLogsConnection(DataConnection dataConnection)
        {
            //Fetch decrypted QLogs connector connection string, sets host, port, user and credentials.
            var builder = new DbConnectionStringBuilder();
            if (!GetDataConnectionStringFromProvider(builder))
            {
                _systemLog.Error("Failed to verify QLogs data connection.");
                return false;
            }

            //Preserve current info for comparison
            string username = builder[USER_KEY] as string;
            string password = builder[PASSWORD_KEY] as string;
            string host = builder[HOST_KEY] as string;
            string port = builder[PORT_KEY] as string;
            String db = builder[DB_KEY] as string;

            //Extract values from stored connection string
            var match = Regex.Match(dataConnection.Connectionstring, @"host\s*=\s*(?<host>[^;\s]+)[;$]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            string storedConnectionStringHost = match.Success && match.Groups.Count > 0 ? match.Groups[HOST_KEY].Value : string.Empty;

            match = Regex.Match(dataConnection.Connectionstring, @"port\s*=\s*(?<port>[^;\s]+)[;$]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            string storedConnectionStringPort = match.Success && match.Groups.Count > 0 ? match.Groups[PORT_KEY].Value : string.Empty;
 
            // "db" also matches inside other keys, but the first match is "db=" because the
            // earlier keys written by ConvertToDataConnectionString are provider, driver, host and
            // port.
            match = Regex.Match(dataConnection.Connectionstring, @"db\s*=\s*(?<db>[^;\s]+)[;$]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            string storedConnectionStringDb = match.Success && match.Groups.Count > 0 ? match.Groups["db"].Value : String.Empty;

            // A provisioned host of localhost or .localhost keeps the stored host, so that value
            // alone never triggers a rewrite.
            host = string.Compare("localhost", host, StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(".localhost", host, StringComparison.OrdinalIgnoreCase) == 0 ? storedConnectionStringHost : host;

            //Already seeded and no changes, validate that the connection is up to date with possible new credentials
            if (string.Compare(_qLogsReaderConnectionId.ToString(), dataConnection.EngineObjectId, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(DEFAULT_PROVIDER, dataConnection.Type, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(QLOGS_READER_CONNECTION_NAME, dataConnection.Name, StringComparison.Ordinal) == 0
                && string.Compare(host, storedConnectionStringHost, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(port, storedConnectionStringPort, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(db, storedConnectionStringDb, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(password, dataConnection.Password, StringComparison.Ordinal) == 0
                && string.Compare(username, dataConnection.Username, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            //update the data connection in case we detect changes
            dataConnection.EngineObjectId = _qLogsReaderConnectionId.ToString();
            dataConnection.Type = DEFAULT_PROVIDER;
            dataConnection.Name = QLOGS_READER_CONNECTION_NAME;
            // The rewrite uses the builder's own host, not the localhost substitution above, so
            // the stored text then carries the provisioned host.
            dataConnection.Connectionstring = ConvertToDataConnectionString(builder);
            dataConnection.Username = username;
            dataConnection.Password = password;

            try
            {
                _dataConnectionRepository.Update(dataConnection);
                return true;
            }
            catch
            {
            }
            return false;
        }
    }
}
