/*
 * Runs the ODBC wrapper against the PostgreSQL server that the class fixture shares. Before each
 * test, the constructor rebuilds a small shop schema: two customers, three orders and one foreign
 * key from orders to customer. The tests check catalog listing, finding the foreign key from
 * either end, query results split into row sets, null handling and the error for a connection that
 * cannot be opened.
 */
using System;
using System.Data.Odbc;
using Xunit;

namespace OdbcWrapper.Tests
{
    public class OdbcWrapperTests : IClassFixture<PostgresServer>
    {
        private readonly string connectionString;
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own wrapper and
        /// its own rebuilt schema.
        /// </summary>
        private readonly IOdbcWrapper wrapper = OdbcWrapper.Create(OdbcWrapperCreateMode.Automatic);

        public OdbcWrapperTests(PostgresServer server)
        {
            connectionString = server.ConnectionString;
            using (var connection = new OdbcConnection(connectionString))
            {
                connection.Open();
                // The schema is dropped with CASCADE first because every test in the class uses
                // the same server, and the tables from an earlier test would make CREATE fail.
                new OdbcCommand(@"DROP SCHEMA IF EXISTS shop CASCADE; CREATE SCHEMA shop;
                    CREATE TABLE shop.customer (id INTEGER PRIMARY KEY, name VARCHAR(50));
                    CREATE TABLE shop.orders (id INTEGER PRIMARY KEY, customer_id INTEGER REFERENCES shop.customer(id), item VARCHAR(50), placed DATE);
                    INSERT INTO shop.customer VALUES (1, 'Ann'), (2, 'Bob');
                    INSERT INTO shop.orders VALUES (10, 1, 'pen', '2024-05-01'), (11, 2, 'ink', '2024-05-02'), (12, 2, 'pad', '2024-05-03');", connection).ExecuteNonQuery();
            }
        }

        [Fact]
        public void ListsDatabasesAndOwners()
        {
            Assert.Contains("postgres", wrapper.GetDatabaseNames(connectionString, "postgresql"));
            // The schema made in the constructor must appear among the owners the wrapper lists
            // for this database.
            Assert.Contains("shop", wrapper.GetDatabaseOwners(connectionString, "postgresql"));
        }

        [Fact]
        public void FindsTheForeignKeyFromEitherTable()
        {
            // Asking from the referenced table (customer) and from the referencing table (orders)
            // must both give the one key and render it the same way.
            foreach (var table in new[] { "orders", "customer" })
            {
                var relation = Assert.Single(wrapper.GetTableRelations(connectionString, "postgres", "shop", table));
                Assert.Equal("id (customer) -> customer_id (orders)", relation.ToString());
            }

            // The same table name under another owner gives no relations, so lookups are scoped by
            // owner as well as by table.
            Assert.Empty(wrapper.GetTableRelations(connectionString, "postgres", "public", "orders"));
        }

        [Fact]
        public void QueryReturnsEveryRowAcrossRowSets()
        {
            // The last argument is 2 and the join matches three rows, so the rows come back in two
            // row sets (2, then 1). The test requires all three, in ORDER BY order.
            var rows = wrapper.ExecuteQuery("SELECT o.id, c.name, o.item, o.placed FROM shop.orders o JOIN shop.customer c ON c.id = o.customer_id ORDER BY o.id", connectionString, 2);

            // INTEGER columns come back as int, VARCHAR as string, and DATE as a DateTime at
            // midnight.
            Assert.Collection(rows,
                row => Assert.Equal(new object[] { 10, "Ann", "pen", new DateTime(2024, 5, 1) }, row),
                row => Assert.Equal(new object[] { 11, "Bob", "ink", new DateTime(2024, 5, 2) }, row),
                row => Assert.Equal(new object[] { 12, "Bob", "pad", new DateTime(2024, 5, 3) }, row));
        }

        [Fact]
        public void QueryReturnsNullsAsNull()
        {
            var row = Assert.Single(wrapper.ExecuteQuery("SELECT o.id, CAST(NULL AS INTEGER), CAST(NULL AS DATE) FROM shop.orders o WHERE o.id = 10", connectionString, 2));

            // SQL NULLs must come back as plain null in the row array, for an integer column and a
            // date column alike.
            Assert.Equal(new object[] { 10, null, null }, row);
        }

        [Fact]
        public void BadConnectionStringIsReported()
        {
            // Assert.Throws matches the exact type, so the wrapper must throw a plain Exception
            // whose message starts with this prefix.
            var error = Assert.Throws<Exception>(() => wrapper.GetDatabaseNames("Driver={No Such Driver};Database=none", "postgresql"));
            Assert.StartsWith("ODBC Wrapper: Unable to connect to ODBC data source: ", error.Message);
        }
    }
}
