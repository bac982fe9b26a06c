// Stand-in for EFCache.CachingCommand: a query is answered from the cache when its text and parameter values were
// read before; otherwise its rows are read once, kept, and handed out again. Any other command invalidates the entity
// sets it writes (at commit, when it runs in a transaction).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using System.Text;

namespace EFCache
{
    internal class CachingCommand : DbCommand
    {
        private readonly DbCommand _command;
        private readonly ReadOnlyCollection<EntitySetBase> _affectedEntitySets;
        private readonly bool _isQuery;
        private readonly CacheTransactionHandler _cacheTransactionHandler;
        private readonly CachingPolicy _cachingPolicy;

        public CachingCommand(DbCommand command, ReadOnlyCollection<EntitySetBase> affectedEntitySets, bool isQuery,
            CacheTransactionHandler cacheTransactionHandler, CachingPolicy cachingPolicy)
        {
            _command = command;
            _affectedEntitySets = affectedEntitySets;
            _isQuery = isQuery;
            _cacheTransactionHandler = cacheTransactionHandler;
            _cachingPolicy = cachingPolicy;
        }

        public override string CommandText { get => _command.CommandText; set => _command.CommandText = value; }
        public override int CommandTimeout { get => _command.CommandTimeout; set => _command.CommandTimeout = value; }
        public override CommandType CommandType { get => _command.CommandType; set => _command.CommandType = value; }
        public override bool DesignTimeVisible { get => _command.DesignTimeVisible; set => _command.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => _command.UpdatedRowSource; set => _command.UpdatedRowSource = value; }
        protected override DbConnection DbConnection { get => _command.Connection; set => _command.Connection = value; }
        protected override DbParameterCollection DbParameterCollection => _command.Parameters;
        protected override DbTransaction DbTransaction { get => _command.Transaction; set => _command.Transaction = value; }

        public override void Cancel() => _command.Cancel();
        public override void Prepare() => _command.Prepare();
        protected override DbParameter CreateDbParameter() => _command.CreateParameter();

        private IEnumerable<string> SetNames => _affectedEntitySets.Select(s => s.Name);

        private string CacheKey()
        {
            var key = new StringBuilder(_command.Connection?.Database).Append('_').Append(_command.CommandText);
            foreach (DbParameter parameter in _command.Parameters)
            {
                key.Append('_').Append(parameter.ParameterName).Append('=').Append(Convert.ToString(parameter.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            return key.ToString();
        }

        /// <summary>
        /// Unlike EFCache, which never caches a query that calls a non-deterministic function such
        /// as CurrentDateTime or NewGuid, this stub does not check for such functions, so those
        /// results are cached like any other.
        /// </summary>
        private bool Cacheable => _isQuery && _affectedEntitySets.Count > 0 && _cachingPolicy.CanBeCached(_affectedEntitySets, _command.CommandText,
            _command.Parameters.Cast<DbParameter>().Select(p => new KeyValuePair<string, object>(p.ParameterName, p.Value)));

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            if (!Cacheable)
            {
                var reader = _command.ExecuteReader(behavior);
                if (!_isQuery)
                {
                    _cacheTransactionHandler.InvalidateSets(Transaction, SetNames);
                }
                return reader;
            }

            string key = CacheKey();
            if (_cacheTransactionHandler.GetItem(Transaction, key, out object value))
            {
                return new CachedResultsReader((CachedResults)value);
            }

            CachedResults results;
            using (var reader = _command.ExecuteReader(behavior))
            {
                var names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                var types = Enumerable.Range(0, reader.FieldCount).Select(reader.GetFieldType).ToArray();
                var rows = new List<object[]>();
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
                results = new CachedResults(names, types, rows, reader.RecordsAffected);
            }

            _cachingPolicy.GetExpirationTimeout(_affectedEntitySets, out TimeSpan sliding, out DateTimeOffset absolute);
            _cacheTransactionHandler.PutItem(Transaction, key, results, SetNames, sliding, absolute);
            return new CachedResultsReader(results);
        }

        public override int ExecuteNonQuery()
        {
            int result = _command.ExecuteNonQuery();
            if (!_isQuery)
            {
                _cacheTransactionHandler.InvalidateSets(Transaction, SetNames);
            }
            return result;
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteDbDataReader(CommandBehavior.Default))
            {
                return reader.Read() ? reader.GetValue(0) : null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _command.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
