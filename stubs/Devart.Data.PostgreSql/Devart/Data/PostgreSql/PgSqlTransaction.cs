// Stand-in for Devart.Data.PostgreSql.PgSqlTransaction: wraps the NpgsqlTransaction begun on a PgSqlConnection.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    public class PgSqlTransaction : DbTransaction
    {
        internal readonly NpgsqlTransaction Inner;
        private readonly PgSqlConnection _connection;

        internal PgSqlTransaction(PgSqlConnection connection, NpgsqlTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        public new PgSqlConnection Connection => _connection;

        protected override DbConnection DbConnection => _connection;

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        public override void Commit()
        {
            try
            {
                Inner.Commit();
            }
            catch (NpgsqlException e)
            {
                throw new PgSqlException(e);
            }
            finally
            {
                _connection.TransactionEnded(this);
            }
        }

        public override void Rollback()
        {
            try
            {
                Inner.Rollback();
            }
            catch (NpgsqlException e)
            {
                throw new PgSqlException(e);
            }
            finally
            {
                _connection.TransactionEnded(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _connection.TransactionEnded(this);
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
