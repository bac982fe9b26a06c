/*
 * Gives derived data migrators shared helpers that turn source rows into SQL literal text. Rows
 * arrive as dynamic objects, or as sequences of them, and GetValue reads a column by looking up a
 * property of that name by reflection. ProcessValue passes those values through a migration's data
 * provider or value action, and FormatValue renders the result as a literal. A static table lists
 * the standard columns for each schema version, each with a function that produces that column's
 * value for a row.
 */
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Repository.Core.Migrations.Data
{
	internal abstract class DbDataMigrator
	{
		#region .: ctor :.

		protected DbDataMigrator()
		{ }

		#endregion

		#region .: programming api :.

		protected const string DYNAMIC_ASSEMBLY_NAME = "DataMigrationDynamicAssembly";
		protected const string DYNAMIC_MODULE_NAME = "DataMigrationDynamicModule";
		protected const string DYNAMIC_TYPE_NAME = "DataMigrationDynamicType";

		protected const string BOOTSTRAP_USER = @"INTERNAL\bootstrap";
		#endregion

		#region .: standard columns :.

		#region .: columns :.

		protected static readonly string _idColumnName = "ID";
		protected static readonly string _deletedColumnName = "Deleted";
		protected static readonly string _createdDateColumnName = "CreatedDate";
		protected static readonly string _modifiedDateColumnName = "ModifiedDate";
		protected static readonly string _modifiedByUserNameColumnName = "ModifiedByUserName";
		protected static readonly string _syncDateColumnName = "SyncDate";

		#endregion

		#region .: nested classes :.

		protected class StandardColumn<T> : StandardColumn
		{
			public StandardColumn(string columnName, Func<object, object> valueProvider, bool isDefault = false) :
				base(typeof(T), columnName, valueProvider, isDefault)
			{ }
		}

		/// <summary>
		/// ValueProvider receives the row or row set being migrated and returns the value to write.
		/// The generic subclass only takes ColumnType from its type argument.
		/// </summary>
		protected class StandardColumn
		{
			public StandardColumn(Type columnType, string columnName, Func<object, object> valueProvider, bool isDefault = false)
			{
				ColumnType = columnType;
				ColumnName = columnName;
				ValueProvider = valueProvider;
				IsDefault = isDefault;
			}

			public Type ColumnType { get; }

			public string ColumnName { get; }

			public Func<object, object> ValueProvider { get; }

			public bool IsDefault { get; }
		}

		#endregion

		#region .: lookups :.

		/// <summary>
		/// Each inner dictionary is keyed by ColumnName, so a version holds at most one entry per
		/// column. Providers run on each call: ID yields a fresh Guid and the dates yield the
		/// current UTC time each time, while only Deleted reads from the source row. ID is flagged
		/// IsDefault in both versions, and Deleted only in the first.
		/// </summary>
		protected static readonly IDictionary<StandardColumnVersion, IDictionary<string, StandardColumn>> _standardColumns =
			new Dictionary<StandardColumnVersion, IDictionary<string, StandardColumn>>
		{
			{
				StandardColumnVersion.v20140826_InitialSchema, new StandardColumn[]
				{
					new StandardColumn<Guid>(_idColumnName, rowOrRows => Guid.NewGuid(), true),
					new StandardColumn<bool>(_deletedColumnName, rowOrRows => GetValue(rowOrRows, _deletedColumnName), true),
					new StandardColumn<DateTime>(_createdDateColumnName, rowOrRows => DateTime.UtcNow),
					new StandardColumn<DateTime>(_modifiedDateColumnName, rowOrRows => DateTime.UtcNow),
					new StandardColumn<string>(_modifiedByUserNameColumnName, rowOrRows => BOOTSTRAP_USER),
					new StandardColumn<DateTime>(_syncDateColumnName, rowOrRows => DateTimeUtilities.SQLMinValue)
				}.ToDictionary(x => x.ColumnName)
			},
			{
				StandardColumnVersion.v20170621_DeletedAndSyncDateRemoved, new StandardColumn[]
				{
					new StandardColumn<Guid>(_idColumnName, rowOrRows => Guid.NewGuid(), true),
					new StandardColumn<DateTime>(_createdDateColumnName, rowOrRows => DateTime.UtcNow),
					new StandardColumn<DateTime>(_modifiedDateColumnName, rowOrRows => DateTime.UtcNow),
					new StandardColumn<string>(_modifiedByUserNameColumnName, rowOrRows => BOOTSTRAP_USER)
				}.ToDictionary(x => x.ColumnName)
			}
		};

		#endregion

		#endregion

		#region .: common functionality :.

		protected static string FormatValue(dynamic rowOrRows, string columnName) =>
			FormatValue(GetValue(rowOrRows, columnName));

		protected static string FormatValue(dynamic rowOrRows, IDataMigration dataMigration) =>
			FormatValue(ProcessValue(rowOrRows, dataMigration));

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
		protected static string FormatValue(object value)
		{
			// A null value becomes the unquoted SQL keyword null.
			if (null == value) return "null";

			// Enums are written as their integer value through the default case.
			if (value.GetType().IsEnum)
				value = (int)value;

			switch (value.GetType().FullName)
			{
				case "System.String":
					// Every character is escaped inside an E-prefixed literal, so quotes or
					// backslashes in the text can never end the literal early. An empty string
					// gives E''.
					return @"E'" + EscapeValue(value.ToString()) + @"'";
				case "System.Guid":
				case "System.Boolean":
					// Booleans print as 'True' or 'False'.
					return String.Format("'{0}'", value);
				case "System.DateTime":
					// FFF drops trailing zero fraction digits, so 120 ms prints as .12. The
					// invariant culture keeps the separators fixed.
					return @"'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFF", CultureInfo.InvariantCulture) + @"'";
				default:
					return value.ToString();
			}
		}

		private static string EscapeValue(string value) =>
			value.Select(x => (int)x).Aggregate(string.Empty, (str, i) => str + @"\u" + i.ToString("X4", CultureInfo.InvariantCulture));

		protected static object ProcessValue(dynamic rowOrRows, IDataMigration dataMigration)
		{
			if (dataMigration.DataProvider != null)
			{
				// Each selector adds one value, in selector order. A MultiReference reads the
				// column from every row as distinct values cast to the selector's type, while any
				// other reference reads only the first row.
				var values = (from x in dataMigration.DataProvider.DataSelectors
							  let value = x.Reference is MultiReference
										  ? GetValues(rowOrRows, x.ColumnAlias, x.ColumnType)
										  : GetValue(rowOrRows, x.ColumnAlias)
							  select value).ToArray();

				// The provider's generic argument count decides how many values are passed: 2
				// passes one, 3 passes two and 4 passes three. Any other count throws.
				switch (dataMigration.DataProvider.GetType().GetGenericArguments().Length)
				{
					case 2:
						return dataMigration.DataProvider.ValueAction(values[0]);
					case 3:
						return dataMigration.DataProvider.ValueAction(values[0], values[1]);
					case 4:
						return dataMigration.DataProvider.ValueAction(values[0], values[1], values[2]);
					default:
						throw new NotSupportedException();
				}
			}

			// Without a data provider, the migration is handled as a plain single-source-column
			// one.
			return ProcessValue(rowOrRows, (IDataMigrationBase)dataMigration);
		}

		protected static object ProcessValue(dynamic rowOrRows, IDataMigrationBase dataMigration)
		{
			var value = GetValue(rowOrRows, dataMigration.SourceColumn);

			// With no ValueAction, the raw source value is returned unchanged.
			return (dataMigration.ValueAction != null)
					? dataMigration.ValueAction(value)
					: value;
		}

		protected static IEnumerable GetValues(IEnumerable<dynamic> rows, string columnName, Type columnType) =>
			rows.Select(row => GetValue(row, columnName)).Distinct().Cast(columnType);

		protected static object GetValue(dynamic rowOrRows, string columnName)
		{
			// A sequence of rows is reduced to its first row, which throws if the sequence is
			// empty. A single row object is used as it is.
			var row = (rowOrRows as IEnumerable<object>)?.First() ?? rowOrRows;

			// The column name must match a public property of the row's runtime type, with the
			// same case.
			return row.GetType().GetProperty(columnName).GetValue(row, null);
		}

		#endregion
	}
}
