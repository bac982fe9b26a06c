// Stand-in for Devart.Data.PostgreSql.PgSqlConnection (Devart dotConnect for PostgreSQL): a DbConnection that hands
// the wire work to an NpgsqlConnection. Like Devart's, Open on an open connection does nothing, and the
// connection can commit or roll back the transaction begun on it.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    public class PgSqlConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner;
        private PgSqlTransaction _transaction;

        public PgSqlConnection() : this(null)
        {
        }

        public PgSqlConnection(string connectionString)
        {
            Inner = new NpgsqlConnection();
            Inner.StateChange += (sender, args) => OnStateChange(args);
            if (connectionString != null)
            {
                ConnectionString = connectionString;
            }
        }

        public override string ConnectionString
        {
            get => Inner.ConnectionString;
            set => Inner.ConnectionString = value;
        }

        public override string Database => Inner.Database;

        public override string DataSource => Inner.DataSource;

        public override string ServerVersion => Inner.ServerVersion;

        public override int ConnectionTimeout => Inner.ConnectionTimeout;

        public override ConnectionState State => Inner.State;

        protected override DbProviderFactory DbProviderFactory => PgSqlProviderFactory.Instance;

        public override void Open()
        {
            if (Inner.State == ConnectionState.Open)
            {
                return;
            }

            try
            {
                Inner.Open();
            }
            catch (NpgsqlException e)
            {
                throw new PgSqlException(e, "08001");
            }
        }

        public override void Close()
        {
            _transaction = null;
            Inner.Close();
        }

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        /// <summary>Runs a trivial statement; false when the server cannot be reached.</summary>
        public bool Ping()
        {
            if (Inner.State != ConnectionState.Open)
            {
                return false;
            }

            try
            {
                using (var command = new NpgsqlCommand("SELECT 1", Inner))
                {
                    command.ExecuteScalar();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public new PgSqlTransaction BeginTransaction() => (PgSqlTransaction)BeginDbTransaction(IsolationLevel.Unspecified);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            EnsureOpen();
            try
            {
                _transaction = new PgSqlTransaction(this, isolationLevel == IsolationLevel.Unspecified
                    ? Inner.BeginTransaction()
                    : Inner.BeginTransaction(isolationLevel));
                return _transaction;
            }
            catch (NpgsqlException e)
            {
                throw new PgSqlException(e);
            }
        }

        /// <summary>Commits the transaction begun on this connection.</summary>
        public void Commit() => CurrentTransaction().Commit();

        /// <summary>Rolls back the transaction begun on this connection.</summary>
        public void Rollback() => CurrentTransaction().Rollback();

        private PgSqlTransaction CurrentTransaction() =>
            _transaction ?? throw new InvalidOperationException("There is no active transaction on the connection.");

        internal void TransactionEnded(PgSqlTransaction transaction)
        {
            if (_transaction == transaction)
            {
                _transaction = null;
            }
        }

        internal void EnsureOpen()
        {
            if (Inner.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("Connection must be opened.");
            }
        }

        protected override DbCommand CreateDbCommand() => new PgSqlCommand(null, this);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
