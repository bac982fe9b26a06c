// Stand-in for Devart.Data.PostgreSql.PgSqlDataReader: the rows of an NpgsqlDataReader, fetched whole when the reader
// is opened (as the provider fetches all rows by default), so the connection is free for other commands while the
// rows are read, e.g. lazy loading inside a query's enumeration.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    public class PgSqlDataReader : DbDataReader
    {
        private class ResultSet
        {
            public string[] Names;
            public Type[] Types;
            public string[] TypeNames;
            public List<object[]> Rows = new List<object[]>();
        }

        private readonly List<ResultSet> _results = new List<ResultSet>();
        private readonly int _recordsAffected;
        private int _result;
        private int _row = -1;
        private bool _closed;

        internal PgSqlDataReader(NpgsqlDataReader inner)
        {
            using (inner)
            {
                try
                {
                    do
                    {
                        var set = new ResultSet
                        {
                            Names = Enumerable.Range(0, inner.FieldCount).Select(inner.GetName).ToArray(),
                            Types = Enumerable.Range(0, inner.FieldCount).Select(inner.GetFieldType).ToArray(),
                            TypeNames = Enumerable.Range(0, inner.FieldCount).Select(inner.GetDataTypeName).ToArray()
                        };
                        while (inner.Read())
                        {
                            var values = new object[inner.FieldCount];
                            inner.GetValues(values);
                            set.Rows.Add(values);
                        }
                        _results.Add(set);
                    }
                    while (inner.NextResult());
                }
                catch (NpgsqlException e)
                {
                    throw new PgSqlException(e);
                }
                _recordsAffected = inner.RecordsAffected;
            }
        }

        private ResultSet Current => _results[_result];

        private object[] Row => Current.Rows[_row];

        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override int Depth => 0;
        public override int FieldCount => Current.Names.Length;
        public override bool HasRows => Current.Rows.Count > 0;
        public override bool IsClosed => _closed;
        public override int RecordsAffected => _recordsAffected;

        public override bool GetBoolean(int ordinal) => (bool)GetValue(ordinal);
        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal));
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) =>
            Copy((byte[])GetValue(ordinal), dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal));
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) =>
            Copy(GetString(ordinal).ToCharArray(), dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => Current.TypeNames[ordinal];
        public override DateTime GetDateTime(int ordinal) => (DateTime)GetValue(ordinal);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));
        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
        public override Type GetFieldType(int ordinal) => Current.Types[ordinal];
        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));
        public override Guid GetGuid(int ordinal) => (Guid)GetValue(ordinal);
        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal));
        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));
        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));
        public override string GetName(int ordinal) => Current.Names[ordinal];
        public override int GetOrdinal(string name)
        {
            int ordinal = Array.IndexOf(Current.Names, name);
            if (ordinal < 0)
            {
                ordinal = Array.FindIndex(Current.Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            }
            return ordinal >= 0 ? ordinal : throw new IndexOutOfRangeException(name);
        }
        public override string GetString(int ordinal) => (string)GetValue(ordinal);
        public override object GetValue(int ordinal) => Row[ordinal];
        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            Array.Copy(Row, values, count);
            return count;
        }
        public override bool IsDBNull(int ordinal) => GetValue(ordinal) is DBNull;

        public override bool NextResult()
        {
            if (_result + 1 >= _results.Count)
            {
                return false;
            }
            _result++;
            _row = -1;
            return true;
        }

        public override bool Read() => ++_row < Current.Rows.Count;

        /// <summary>
        /// This only sets a flag, so Read and the getters still work on the cached rows after
        /// Close, unlike a library reader, which rejects reads once it is closed.
        /// </summary>
        public override void Close() => _closed = true;

        private static long Copy<T>(T[] data, long dataOffset, T[] buffer, int bufferOffset, int length)
        {
            if (buffer == null)
            {
                return data.Length;
            }
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }
    }
}
