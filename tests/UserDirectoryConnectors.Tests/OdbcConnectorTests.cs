/*
 * Runs the ODBC user directory connector against a SQLite file reached through unixODBC. The
 * constructor creates three tables and fills two of them; each connector is built with Configure
 * and Log, which come from the static import of LdapConnectorTests. One test syncs users with
 * their attributes and looks one up by account; the other expects Setup to throw when the
 * attributes table lacks a column or is missing. Dispose deletes the file.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using Repository.UserDirectoryConnectors.ODBC;
using Xunit;
using static UserDirectoryConnectors.Tests.LdapConnectorTests;

namespace UserDirectoryConnectors.Tests
{
    /// <summary>
    /// Runs the ODBC connector on a SQLite file through unixODBC and Debian's SQLite3 ODBC driver.
    /// </summary>
    public sealed class OdbcConnectorTests : IDisposable
    {
        /// <summary>
        /// A new guid per instance; xUnit makes a new instance per test, so each test gets its own
        /// database.
        /// </summary>
        private readonly string _db = Path.Combine(Path.GetTempPath(), "udc-" + Guid.NewGuid().ToString("N") + ".db");

        public OdbcConnectorTests()
        {
            OdbcMetaDataResource.Register();
            // The third user has no attribute rows; NoValue lacks the value column.
            Execute("CREATE TABLE Users (userid TEXT, name TEXT)",
                "CREATE TABLE Attributes (userid TEXT, type TEXT, value TEXT)",
                "CREATE TABLE NoValue (userid TEXT, type TEXT)",
                "INSERT INTO Users VALUES ('alice', 'Alice Smith'), ('bob', 'Bob Jones'), ('carol', 'Carol White')",
                "INSERT INTO Attributes VALUES ('alice', 'email', 'alice@example.com'), ('alice', 'group', 'staff'), ('bob', 'group', 'staff')");
        }

        /// <summary>
        /// SQLite3 is the driver name the connection string asks unixODBC for.
        /// </summary>
        private string ConnectionString => "Driver=SQLite3;Database=" + _db + ";";

        private void Execute(params string[] statements)
        {
            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();
                foreach (var statement in statements)
                    using (var command = new OdbcCommand(statement, connection))
                        command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Only the attributes table varies, so the same setup can point at a complete table, one
        /// without a value column, or none.
        /// </summary>
        private ODBC Connector(string attributesTable)
        {
            return Configure(new ODBC(), "User directory name", "DB", "Users table", "Users", "Attributes table", attributesTable,
                "Connection string part 1", ConnectionString);
        }

        [Fact]
        public void SyncUsers_ReturnsUsersWithAttributesAndGroups()
        {
            var udc = Connector("Attributes");

            // Besides part 1 set below, the configuration lists a second connection string part
            // flagged secret.
            Assert.True(udc.GetConfiguration().Single(s => s.IdName == "Connection string part 2 (secret)").Secret);
            Assert.True(udc.Setup(Log));
            Assert.Equal("DB", udc.UserDirectoryName);
            var users = udc.SyncUsers().ToDictionary(u => u.Account);

            // The third user has no attribute rows yet is still returned, so users come from the
            // Users table even without matches.
            Assert.Equal(new[] { "alice", "bob", "carol" }, users.Keys.OrderBy(k => k));
            Assert.Equal("Alice Smith", users["alice"].FullName);
            // Each attribute row becomes Type from its type column and Id from its value column.
            Assert.Equal(new[] { "email:alice@example.com", "group:staff" }, users["alice"].Attributes.Select(a => a.Type + ":" + a.Id).OrderBy(a => a));
            Assert.Equal(new[] { "group:staff" }, users["bob"].Attributes.Select(a => a.Type + ":" + a.Id));
            Assert.Empty(users["carol"].Attributes);
            Assert.Equal(new[] { "bob" }, udc.SyncUsers("bob").Select(u => u.Account));
            // "Bob" finds bob, so lookup by account ignores case.
            Assert.Equal(new[] { "bob" }, udc.SyncUsers("Bob").Select(u => u.Account));
        }

        [Fact]
        public void Setup_WithMissingColumnOrTable_Throws()
        {
            // Setup throws a plain Exception whose message names the missing value column.
            var missingColumn = Assert.Throws<Exception>(() => Connector("NoValue").Setup(Log));
            Assert.Contains("value", missingColumn.Message);
            // A missing attributes table throws too.
            Assert.Throws<Exception>(() => Connector("Missing").Setup(Log));
        }

        public void Dispose()
        {
            // Execute's connections are closed by their using blocks, so the file can be deleted
            // here.
            File.Delete(_db);
        }
    }
}
