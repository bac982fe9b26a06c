// Stand-in for Devart.Data.PostgreSql.PgSqlCommand: runs its text through an NpgsqlCommand. With ParameterCheck on,
// Prepare fills the parameter list from the :name placeholders of the text (each name once, in order of first use),
// so callers can set Parameters[i].Value by position. Null values are sent as SQL NULL, enums as their numbers.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    public class PgSqlCommand : DbCommand, ICloneable
    {
        /// <summary>
        /// In this stub, every call goes through an Npgsql command, while the real dotConnect
        /// PgSqlCommand talks to the server through its own client code and does not use Npgsql.
        /// </summary>
        internal readonly NpgsqlCommand Inner;
        private PgSqlConnection _connection;
        private PgSqlTransaction _transaction;
        private readonly HashSet<NpgsqlParameter> _placeholders = new HashSet<NpgsqlParameter>();

        public PgSqlCommand() : this(null, null)
        {
        }

        public PgSqlCommand(string commandText) : this(commandText, null)
        {
        }

        public PgSqlCommand(string commandText, PgSqlConnection connection)
        {
            Inner = new NpgsqlCommand(commandText);
            Connection = connection;
        }

        private PgSqlCommand(NpgsqlCommand inner, PgSqlConnection connection, PgSqlTransaction transaction)
        {
            Inner = inner;
            Connection = connection;
            Transaction = transaction;
        }

        /// <summary>A copy with the same text, parameters and values; Entity Framework makes its commands this way.</summary>
        public object Clone() => new PgSqlCommand(Inner.Clone(), _connection, _transaction) { ParameterCheck = ParameterCheck };

        /// <summary>When set, Prepare builds the parameter list from the placeholders in CommandText.</summary>
        public bool ParameterCheck { get; set; }

        public override string CommandText
        {
            get => Inner.CommandText;
            set => Inner.CommandText = value;
        }

        public override int CommandTimeout
        {
            get => Inner.CommandTimeout;
            set => Inner.CommandTimeout = value;
        }

        public override CommandType CommandType
        {
            get => Inner.CommandType;
            set => Inner.CommandType = value;
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get => Inner.UpdatedRowSource;
            set => Inner.UpdatedRowSource = value;
        }

        public new PgSqlConnection Connection
        {
            get => _connection;
            set
            {
                _connection = value;
                Inner.Connection = value?.Inner;
            }
        }

        protected override DbConnection DbConnection
        {
            get => _connection;
            set => Connection = (PgSqlConnection)value;
        }

        protected override DbParameterCollection DbParameterCollection => Inner.Parameters;

        protected override DbTransaction DbTransaction
        {
            get => _transaction;
            set
            {
                _transaction = (PgSqlTransaction)value;
                Inner.Transaction = _transaction?.Inner;
            }
        }

        public override void Cancel() => Inner.Cancel();

        protected override DbParameter CreateDbParameter() => Inner.CreateParameter();

        public override void Prepare()
        {
            if (!ParameterCheck)
            {
                return;
            }

            Inner.Parameters.Clear();
            foreach (string name in PlaceholderNames(CommandText))
            {
                var parameter = new NpgsqlParameter { ParameterName = name };
                _placeholders.Add(parameter);
                Inner.Parameters.Add(parameter);
            }
        }

        public override int ExecuteNonQuery() => Run(() => Inner.ExecuteNonQuery());

        public override object ExecuteScalar() => Run(() => Inner.ExecuteScalar());

        public new PgSqlDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public new PgSqlDataReader ExecuteReader(CommandBehavior behavior) =>
            Run(() => new PgSqlDataReader(Inner.ExecuteReader(behavior)));

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

        private T Run<T>(Func<T> action)
        {
            if (_connection == null)
            {
                throw new InvalidOperationException("Connection property has not been initialized.");
            }

            _connection.EnsureOpen();
            foreach (NpgsqlParameter parameter in Inner.Parameters)
            {
                if (parameter.Value == null)
                {
                    parameter.Value = DBNull.Value;
                }
                else if (parameter.Value is string && _placeholders.Contains(parameter))
                {
                    // A text value of an untyped placeholder goes as an untyped literal, so the server reads it as
                    // the column's type (a date given as text, for instance).
                    parameter.NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
                }
                else if (parameter.Value is Enum)
                {
                    parameter.Value = Convert.ChangeType(parameter.Value, Enum.GetUnderlyingType(parameter.Value.GetType()));
                }
            }

            try
            {
                return action();
            }
            catch (NpgsqlException e)
            {
                throw new PgSqlException(e, _connection.State == ConnectionState.Open ? null : "08006");
            }
        }

        /// <summary>
        /// The :name placeholders of a statement, skipping string literals, quoted names, comments and :: casts.
        /// </summary>
        internal static List<string> PlaceholderNames(string sql)
        {
            var names = new List<string>();
            int i = 0;
            while (sql != null && i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'' || c == '"')
                {
                    int end = sql.IndexOf(c, i + 1);
                    i = end < 0 ? sql.Length : end + 1;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    int end = sql.IndexOf('\n', i);
                    i = end < 0 ? sql.Length : end + 1;
                }
                else if (c == ':' && i + 1 < sql.Length && sql[i + 1] == ':')
                {
                    i += 2;
                }
                else if (c == ':' && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_'))
                {
                    var name = new StringBuilder();
                    for (i++; i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_'); i++)
                    {
                        name.Append(sql[i]);
                    }
                    if (!names.Contains(name.ToString()))
                    {
                        names.Add(name.ToString());
                    }
                }
                else
                {
                    i++;
                }
            }
            return names;
        }
    }
}
