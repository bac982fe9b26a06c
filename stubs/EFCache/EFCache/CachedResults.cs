// Stand-in for EFCache.CachedResults and its reader: the rows of one query kept in memory, read back like a data reader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace EFCache
{
    [Serializable]
    internal class CachedResults
    {
        public CachedResults(string[] names, Type[] types, List<object[]> rows, int recordsAffected)
        {
            Names = names;
            Types = types;
            Rows = rows;
            RecordsAffected = recordsAffected;
        }

        public string[] Names { get; }
        public Type[] Types { get; }
        public List<object[]> Rows { get; }
        public int RecordsAffected { get; }
    }

    internal class CachedResultsReader : DbDataReader
    {
        private readonly CachedResults _results;
        private int _row = -1;
        private bool _closed;

        public CachedResultsReader(CachedResults results) => _results = results;

        private object[] Current => _results.Rows[_row];

        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override int Depth => 0;
        public override int FieldCount => _results.Names.Length;
        public override bool HasRows => _results.Rows.Count > 0;
        public override bool IsClosed => _closed;
        public override int RecordsAffected => _results.RecordsAffected;

        public override bool Read() => ++_row < _results.Rows.Count;
        public override bool NextResult() => false;
        public override void Close() => _closed = true;

        public override string GetName(int ordinal) => _results.Names[ordinal];
        public override int GetOrdinal(string name) => Array.IndexOf(_results.Names, name);
        public override Type GetFieldType(int ordinal) => _results.Types[ordinal];
        /// <summary>
        /// This stub returns the CLR type's name, such as Int32, because it keeps no other type
        /// information for a column; EFCache instead stores and returns the data type name that the
        /// provider's reader gave when the rows were cached.
        /// </summary>
        public override string GetDataTypeName(int ordinal) => _results.Types[ordinal].Name;
        public override object GetValue(int ordinal) => Current[ordinal];
        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            Array.Copy(Current, values, count);
            return count;
        }
        public override bool IsDBNull(int ordinal) => Current[ordinal] is DBNull || Current[ordinal] == null;
        public override bool GetBoolean(int ordinal) => (bool)Current[ordinal];
        public override byte GetByte(int ordinal) => Convert.ToByte(Current[ordinal]);
        public override char GetChar(int ordinal) => Convert.ToChar(Current[ordinal]);
        public override DateTime GetDateTime(int ordinal) => (DateTime)Current[ordinal];
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(Current[ordinal]);
        public override double GetDouble(int ordinal) => Convert.ToDouble(Current[ordinal]);
        public override float GetFloat(int ordinal) => Convert.ToSingle(Current[ordinal]);
        public override Guid GetGuid(int ordinal) => (Guid)Current[ordinal];
        public override short GetInt16(int ordinal) => Convert.ToInt16(Current[ordinal]);
        public override int GetInt32(int ordinal) => Convert.ToInt32(Current[ordinal]);
        public override long GetInt64(int ordinal) => Convert.ToInt64(Current[ordinal]);
        public override string GetString(int ordinal) => (string)Current[ordinal];

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            var data = (byte[])Current[ordinal];
            if (buffer == null)
            {
                return data.Length;
            }
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            var data = ((string)Current[ordinal]).ToCharArray();
            if (buffer == null)
            {
                return data.Length;
            }
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
    }
}
