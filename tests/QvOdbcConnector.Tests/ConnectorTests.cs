/*
 * Runs the connector's Main inside the test process, with the test acting as the engine. Commands
 * go in as one JSON object per line on a replaced standard input. Each answer is read back as one
 * JSON line from captured standard output, so answers[i] replies to the i-th command. The
 * constructor rebuilds the same shop schema as the wrapper tests on the shared PostgreSQL fixture.
 * The tests cover catalog browsing, the load statement, generic requests, errors with and without
 * a connection, and edit dialogs that cannot open here.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using OdbcWrapper.Tests;
using Xunit;

namespace QvOdbcConnector.Tests
{
    /// <summary>
    /// Runs the connector from its Main, the test acting as the engine: one JSON command a line in,
    /// one answer a line out.
    /// </summary>
    public class ConnectorTests : IClassFixture<PostgresServer>
    {
        private readonly string connectString;

        public ConnectorTests(PostgresServer server)
        {
            // The connector gets a provider key in front of the fixture's ODBC string. Setup below
            // uses the raw string directly through ODBC.
            connectString = "provider=QvOdbcConnector.exe;" + server.ConnectionString;
            using (var connection = new OdbcConnection(server.ConnectionString))
            {
                connection.Open();
                new OdbcCommand(@"DROP SCHEMA IF EXISTS shop CASCADE; CREATE SCHEMA shop;
                    CREATE TABLE shop.customer (id INTEGER PRIMARY KEY, name VARCHAR(50));
                    CREATE TABLE shop.orders (id INTEGER PRIMARY KEY, customer_id INTEGER REFERENCES shop.customer(id), item VARCHAR(50), placed DATE);
                    INSERT INTO shop.customer VALUES (1, 'Ann'), (2, 'Bob');
                    INSERT INTO shop.orders VALUES (10, 1, 'pen', '2024-05-01'), (11, 2, 'ink', '2024-05-02'), (12, 2, 'pad', '2024-05-03');", connection).ExecuteNonQuery();
            }
        }

        private JObject[] Run(params object[] commands)
        {
            // Formatting.None keeps each command on one line, because the input is read as
            // newline-separated commands.
            var input = string.Join("\n", commands.Select(c => JObject.FromObject(c).ToString(Newtonsoft.Json.Formatting.None)));
            var output = new StringWriter();
            // The real console streams are saved and restored in finally, so a failing Main cannot
            // leave later tests writing into this StringWriter.
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            try
            {
                // Main must return 0 even when commands fail, because failures are reported inside
                // the answers.
                Assert.Equal(0, Program.Main(new[] { "test-pipe" }));
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }

            // RemoveEmptyEntries drops the empty piece after the final newline, so the answer
            // count matches the command count.
            return output.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(JObject.Parse).ToArray();
        }

        [Fact]
        public void ListsDatabasesOwnersTablesAndFields()
        {
            var answers = Run(
                new { command = "connect", connectString },
                new { command = "getDatabases" },
                new { command = "getOwners", database = "postgres" },
                new { command = "getTables", database = "postgres", owner = "shop" },
                new { command = "getFields", database = "postgres", owner = "shop", table = "orders" });

            // answers[0] is the reply to connect and is not checked here.
            Assert.Contains("postgres", answers[1]["result"].Values<string>());
            Assert.Contains("shop", answers[2]["result"].Values<string>());
            // Exactly the two tables, in this order.
            Assert.Equal(new[] { "customer", "orders" }, answers[3]["result"].Values<string>());
            // Field types map INTEGER to Integer, VARCHAR to Text and DATE to Date, listed in
            // column order.
            Assert.Equal("id:Integer customer_id:Integer item:Text placed:Date", string.Join(" ", answers[4]["result"].Select(f => f["name"] + ":" + f["type"])));
        }

        [Fact]
        public void ExecutesTheLoadStatement()
        {
            var answers = Run(
                new { command = "connect", connectString },
                new { command = "execute", statement = "SQL SELECT o.id, c.name, o.item FROM shop.orders o JOIN shop.customer c ON c.id = o.customer_id ORDER BY o.id;" });

            // The statement carries the script's SQL prefix and trailing semicolon. The result is
            // a JSON array with one array of values per row, in query order.
            Assert.Equal("[[10,\"Ann\",\"pen\"],[11,\"Bob\",\"ink\"],[12,\"Bob\",\"pad\"]]", answers[1]["result"].ToString(Newtonsoft.Json.Formatting.None));
        }

        [Fact]
        public void AnswersGenericRequests()
        {
            var answers = Run(
                new { command = "connect", connectString },
                new { command = "generic", method = "getTableRelations", parameters = new { database = "postgres", owner = "shop", table = "orders" } },
                new { command = "generic", method = "getSelectStatement", parameters = new { owner = "shop", table = "orders", fields = new[] { "id", "item" } } });

            var relation = Assert.Single(answers[1]["result"]);
            // The relation names the referenced (Pk) table and column and the referencing (Fk)
            // table and column.
            Assert.Equal("customer.id <- orders.customer_id", $"{relation["PkTableName"]}.{relation["PkColumnName"]} <- {relation["FkTableName"]}.{relation["FkColumnName"]}");
            // Each identifier is quoted, and the owner qualifies the table.
            Assert.Equal("SELECT \"id\", \"item\" FROM \"shop\".\"orders\"", (string)answers[2]["result"]);
        }

        [Fact]
        public void BadConnectStringGetsTheOdbcError()
        {
            var bad = "provider=QvOdbcConnector.exe;Driver={No Such Driver}";
            // The checks rely on this order. testConnection puts the ODBC error in its result.
            // After the failed connect, getDatabases errors with the wrapper's message and
            // getTables with the connector's own prefix. answers[1] is not checked.
            var answers = Run(
                new { command = "testConnection", connectString = bad },
                new { command = "connect", connectString = bad },
                new { command = "getDatabases" },
                new { command = "getTables" });

            Assert.StartsWith("ODBC Wrapper: Unable to connect to ODBC data source: ", (string)answers[0]["result"]);
            Assert.StartsWith("ODBC Wrapper: Unable to connect to ODBC data source: ", (string)answers[2]["error"]);
            Assert.StartsWith("ODBC connector: Unable to connect to ODBC data source: ", (string)answers[3]["error"]);
        }

        [Fact]
        public void DialogsCannotBeShownHereSoEditsAreCancelled()
        {
            var answers = Run(
                new { command = "editConnection", connectString },
                new { command = "editSelect", connectString },
                new { command = "getTables" });

            // No dialog can open in this process, so both edits answer null. Since editConnection
            // does not connect, getTables answers "Not connected".
            Assert.Equal(JTokenType.Null, answers[0]["result"].Type);
            Assert.Equal(JTokenType.Null, answers[1]["result"].Type);
            Assert.Equal("Not connected", (string)answers[2]["error"]);
        }
    }
}
