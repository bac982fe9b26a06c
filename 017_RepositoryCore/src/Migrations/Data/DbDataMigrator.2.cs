/*
 * Copies table data around a schema migration in two phases. The phases are registration, then
 * RunPreMigration, which reads the needed source data into memory, then RunPostMigration, which
 * writes that data out as SQL statements passed to a caller-supplied delegate. Every Migrate
 * overload funnels into one method that stores an InternalDataMigration as a dictionary key with a
 * null value. RunPreMigration builds a column list per key, emits a runtime type with one property
 * per column alias, runs a generated SELECT with joins and an optional WHERE, and stores the
 * returned rows as that key's value. RunPostMigration turns each stored row, or each group of rows
 * sharing an ID, into UPDATE or INSERT statements. The _migrationStarted flag enforces the call
 * order: registrations before RunPreMigration, RunPreMigration once, RunPostMigration only after
 * it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Garvovex.Sense.Logging;

namespace Repository.Core.Migrations.Data
{
    /// <summary>
    /// TDbMigration is only used to name the emitted assemblies, so each migration class gets its
    /// own generated row types per source table.
    /// </summary>
    internal class DbDataMigrator<TDbMigration> : DbDataMigrator, IDbDataMigrator<TDbMigration>, IDbDataMigrator where TDbMigration : System.Data.Entity.Migrations.DbMigration
    {
        private readonly IEntityDatabaseAdaptor _entityDatabaseAdaptor;
        private readonly StandardColumnVersion _standardColumnVersion;
        private readonly IQSLog _logger;

        /// <summary>
        /// Keys are the registered migrations, compared by reference because InternalDataMigration
        /// defines no equality; each value stays null until RunPreMigration stores that migration's
        /// query result in it.
        /// </summary>
        private readonly IDictionary<InternalDataMigration, object[]> _migrations;
        /// <summary>
        /// Set once by RunPreMigration and never cleared; it closes registration, blocks a second
        /// RunPreMigration and unlocks RunPostMigration.
        /// </summary>
        private bool _migrationStarted;

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        public DbDataMigrator(IEntityDatabaseAdaptor entityDatabaseAdaptor, IQSLogManager logManager, StandardColumnVersion standardColumnVersion)
        {
            _migrations = new Dictionary<InternalDataMigration, object[]>();
            _entityDatabaseAdaptor = entityDatabaseAdaptor;
            _standardColumnVersion = standardColumnVersion;
            _logger = logManager.GetLogger((Facility)13, GetType());
            _migrationStarted = false;

            // Fails fast with NotSupportedException when the version has no entry in
            // _standardColumns, because both run phases index that table by this version without
            // checking.
            AssertSupported(_standardColumns.ContainsKey(_standardColumnVersion), string.Format("Provided StandardColumnVersion {0} not supported", _standardColumnVersion));
        }

        public void Migrate(string table, params IDataMigration[] migrations)
        {
            // The null is cast to pick the condition overload; the single table becomes both
            // source and destination, so IsUpdate is true and RunPostMigration emits UPDATE
            // statements instead of INSERTs.
            Migrate(table, (IMigrationCondition)null, migrations);
        }

        public void Migrate(string table, IMigrationCondition condition, params IDataMigration[] migrations)
        {
            Migrate(table, table, condition, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, params IDataMigration[] migrations)
        {
            // This and every following overload only fill omitted options with false or null and
            // forward to the eight-option Migrate, keeping condition, reference, default data and
            // expanding migration in their fixed argument positions.
            Migrate(sourceTable, destinationTable, false, null, null, null, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, null, null, null, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, null, null, null, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, null, null, null, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IDefaultData defaultData, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, null, null, defaultData, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IDefaultData defaultData, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, null, null, defaultData, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IDefaultData defaultData, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, null, null, defaultData, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IDefaultData defaultData, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, null, null, defaultData, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, condition, null, null, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, condition, null, null, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IMigrationCondition condition, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, condition, null, null, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IMigrationCondition condition, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, condition, null, null, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition, IDefaultData defaultData, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, condition, null, defaultData, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition, IDefaultData defaultData, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, condition, null, defaultData, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IMigrationCondition condition, IDefaultData defaultData, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, condition, null, defaultData, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IMigrationCondition condition, IDefaultData defaultData, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, condition, null, defaultData, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IReferenceMigration reference, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, null, reference, null, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IReferenceMigration reference, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, null, reference, null, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IReferenceMigration reference, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, null, reference, null, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IReferenceMigration reference, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, null, reference, null, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IReferenceMigration reference, IDefaultData defaultData, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, null, reference, defaultData, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IReferenceMigration reference, IDefaultData defaultData, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, null, reference, defaultData, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IReferenceMigration reference, IDefaultData defaultData, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, null, reference, defaultData, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IReferenceMigration reference, IDefaultData defaultData, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, null, reference, defaultData, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition, IReferenceMigration reference, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, condition, reference, null, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition, IReferenceMigration reference, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, condition, reference, null, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IMigrationCondition condition, IReferenceMigration reference, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, condition, reference, null, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IMigrationCondition condition, IReferenceMigration reference, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, condition, reference, null, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition, IReferenceMigration reference, IDefaultData defaultData, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, condition, reference, defaultData, null, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition, IReferenceMigration reference, IDefaultData defaultData, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, false, condition, reference, defaultData, expandingMigration, migrations);
        }

        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IMigrationCondition condition, IReferenceMigration reference, IDefaultData defaultData, params IDataMigration[] migrations)
        {
            Migrate(sourceTable, destinationTable, excludeStandardColumns, condition, reference, defaultData, null, migrations);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        public void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IMigrationCondition condition, IReferenceMigration reference, IDefaultData defaultData, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations)
        {
            // A migration registered after RunPreMigration would never get selected data, so late
            // registrations throw InvalidOperationException.
            AssertValidOperation(!_migrationStarted, "Migrate should not be called after data migration started");

            // Each call creates a new key, so registering the same tables twice gives two
            // independent migrations rather than a duplicate-key error; the null value is replaced
            // by RunPreMigration.
            _migrations.Add(new InternalDataMigration(sourceTable, destinationTable, excludeStandardColumns, condition, reference, defaultData, expandingMigration, migrations), null);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        public void RunPreMigration()
        {
            AssertValidOperation(!_migrationStarted, "RunPreMigration have already been run once");
            // An empty registration set is rejected before anything is queried.
            AssertValidOperation(_migrations.Count > 0, "No migrations registered");

            // Validation runs before the started flag is set, so a NotSupportedException here
            // leaves registration still open.
            ValidateMigrations();

            try
            {
                // Set before the first query; if a query throws, the flag stays set, so neither
                // Migrate nor RunPreMigration can be called again on this instance.
                _migrationStarted = true;
                // The keys are copied to an array because the loop writes each key's value back
                // into the dictionary, which would invalidate a live enumerator over it.
                foreach (InternalDataMigration migration in _migrations.Keys.ToArray())
                {
                    // The select list joins three sources: the default standard columns (unless
                    // excluded), the source columns of plain data migrations plus the expanding
                    // migration, and the data selectors of provider migrations. Example: table
                    // Orders with a plain migration on Price and a selector on Customers.Name
                    // aliased CustName yields the standard columns, Orders.Price AS Price and
                    // Customers.Name AS CustName. Entries sharing an alias collapse to one, so a
                    // selector reusing a standard column's alias adds no second column.
                    var columns = (migration.ExcludeStandardColumns ? new Column[] { } : _standardColumns[_standardColumnVersion].Values
                                    .Where(standardColumn => standardColumn.IsDefault)
                                    .Select(standardColumn => new Column
                                    {
                                        Table = migration.SourceTable,
                                        Name = standardColumn.ColumnName,
                                        Alias = standardColumn.ColumnName, // Assumes that all have unique names
                                        Type = standardColumn.ColumnType
                                    })
                                )
                                .Concat(
                                    migration.DataMigrations.Where(x => x.DataProvider == null)
                                        .Concat(migration.ExpandingDataMigration == null ? Enumerable.Empty<IDataMigrationBase>() : new IExpandingDataMigration[] { migration.ExpandingDataMigration })
                                        .Select(x => new Column
                                        {
                                            Table = migration.SourceTable,
                                            Name = x.SourceColumn,
                                            Alias = x.SourceColumn, // Assumes that all have unique names within their data migration set
                                            Type = x.SourceColumnType
                                        })
                                )
                                .Concat(
                                    migration.DataMigrations.Where(x => x.DataProvider != null)
                                        .SelectMany(x => x.DataProvider.DataSelectors)
                                        .Select(x => new Column
                                        {
                                            Table = x.Table ?? migration.SourceTable,
                                            Name = x.Column,
                                            Alias = x.ColumnAlias,
                                            Type = x.ColumnType
                                        })
                                )
                                // Distinct based on a custom comparer; the query generator alias all columns uniquely depending on table,
                                // it is therefore OK to perform a check for unique aliases instead of checking the entire column names.
                                .Distinct((x, y) => x.Alias == y.Alias, x => x.Alias.GetHashCode())
                                .ToList();

                    // The assembly name includes the migration type and source table, so each
                    // migration gets a distinct dynamic assembly.
                    var columnsType = TypeBuilderSupport.CreateType(GetDynamicAssemblyName(migration.SourceTable), DYNAMIC_MODULE_NAME, DYNAMIC_TYPE_NAME);
                    // Property names equal the SQL aliases, which is how the query adaptor can map
                    // result columns onto the generated type and how later code reads them through
                    // dynamic access.
                    columns.ForEach(column => TypeBuilderSupport.CreateAutoImplementedProperty(columnsType, column.Alias, column.Type));
                    // The type is sealed here; no properties can be added after CreateType.
                    var generatedType = columnsType.CreateType();

                    // The query is built from the same column list as the type, so every selected
                    // alias has a matching property.
                    string dataSelectionQuery = BuildDataSelectionQuery(migration, columns);
                    // The rows are held in memory as the key's value until RunPostMigration reads
                    // them.
                    _migrations[migration] = _entityDatabaseAdaptor.Query(generatedType, dataSelectionQuery);
                }
            }
            catch (Exception exception)
            {
                _logger.Error("An error occurred while running pre-data migration", exception);

                // The error is logged and the original exception rethrown with its stack trace
                // intact.
                throw;
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        public void RunPostMigration(Action<string> sqlExecute)
        {
            // Without RunPreMigration the dictionary values are still null, so running now would
            // have no data to write.
            AssertValidOperation(_migrationStarted, "RunPreMigration have not yet been run");

            try
            {
                foreach (InternalDataMigration migration in _migrations.Keys.ToArray())
                {
                    // A back-reference column is added to the inserted row only when the reference
                    // points from the destination; for a source-side or absent reference this
                    // stays null.
                    string refColumn = migration.ReferenceMigration?.ReferringTable != ReferringTable.Destination ? null : migration.ReferenceMigration.ReferringColumn;
                    // Standard columns that a data migration already targets (compared
                    // case-insensitively) are dropped so the INSERT does not name a column twice.
                    // Example: a data migration writing to "id" removes ID from this list. The
                    // list is null when standard columns are excluded.
                    string[] standardColumnNames = migration.ExcludeStandardColumns ? null : _standardColumns[_standardColumnVersion].Keys
                                                    .Where(colName => migration.DataMigrations.All(x => !colName.Equals(x.DestinationColumn, StringComparison.OrdinalIgnoreCase)))
                                                    .ToArray();
                    // Without standard columns each raw row is written as is; otherwise rows are
                    // grouped by ID, since a join through a mapping table can return several rows
                    // per source record. Later code therefore receives either a single row or a
                    // group, and FormatValue, ProcessValue and the value providers all get that
                    // object.
                    dynamic rows = migration.ExcludeStandardColumns ? (dynamic)_migrations[migration] : ((IEnumerable<dynamic>)_migrations[migration]).GroupBy(x => (dynamic)x.ID);
                    // One pass per source row or ID group, each producing one or more SQL
                    // statements.
                    foreach (dynamic rowOrRows in rows)
                    {
                        if (migration.IsUpdate)
                        {
                            // Sets each data migration's destination column from the row and
                            // targets the record with the same ID; no standard, default or
                            // reference columns are written in this mode.
                            string updateQuery = $"UPDATE \"{migration.DestinationTable}\" SET " +
                                                    $"{string.Join(", ", migration.DataMigrations.Select(x => (dynamic)$"\"{x.DestinationColumn}\" = " + FormatValue(rowOrRows, x)))}" +
                                                    $" WHERE \"{_idColumnName}\" = " + FormatValue(rowOrRows, _idColumnName);
                            sqlExecute(updateQuery);
                            // Update migrations never reach the INSERT path below.
                            continue;
                        }
                        // Declared outside the resolver so the source-reference UPDATE below can
                        // read the values computed by the last INSERT.
                        IDictionary<string, dynamic> standardColumnValues = null;

                        // Builds and executes one INSERT; it is called once per expanded value, or
                        // once with nulls when there is no expanding migration.
                        Action<IExpandingDataMigration, dynamic> columnValuesSqlResolver = (expandingDataMigration, expandedValue) =>
                        {
                            // Recomputed on every call, so each expanded row gets its standard
                            // values from a fresh call to the value providers.
                            standardColumnValues = standardColumnNames?.ToDictionary(colName => colName, colName => _standardColumns[_standardColumnVersion][colName].ValueProvider(rowOrRows));
                            // The column order here is data migrations, expanded column,
                            // back-reference column, default data columns, standard columns; the
                            // VALUES list below must follow the same order.
                            var columnNames = migration.DataMigrations.Select(x => x.DestinationColumn) // SourceColumn: is source table alias; DestinationColumn: is destination table
                                .Concat(expandingDataMigration == null ? Enumerable.Empty<string>() : new[] { expandingDataMigration.DestinationColumn })
                                .Concat(refColumn == null ? Enumerable.Empty<string>() : new[] { refColumn })
                                .Concat(migration.DefaultData?.Select(x => x.Column) ?? Enumerable.Empty<string>())
                                .Concat((IEnumerable<string>)standardColumnNames ?? Enumerable.Empty<string>());
                            // Values in matching order: formatted row values, the expanded value,
                            // the source row's ID for the back-reference, the fixed default
                            // values, then the standard column values taken from the dictionary
                            // built over the same name array.
                            string insertQuery = $"INSERT INTO \"{migration.DestinationTable}\" ({string.Join(", ", columnNames.Select(colName => "\"" + colName + "\""))}) VALUES (" +
                                string.Join(", ",
                                    migration.DataMigrations.Select(x => (dynamic)FormatValue(rowOrRows, x))
                                        .Concat(expandingDataMigration == null ? Enumerable.Empty<string>() : new string[] { FormatValue(expandedValue) })
                                        .Concat(refColumn == null ? Enumerable.Empty<string>() : new string[] { FormatValue(rowOrRows, _idColumnName) })
                                        .Concat(migration.DefaultData?.Select(x => FormatValue(x.DefaultValue)) ?? Enumerable.Empty<string>())
                                        .Concat(standardColumnValues?.Values.Select(value => (dynamic)FormatValue(value)) ?? Enumerable.Empty<string>())
                                ) + ")";
                            sqlExecute(insertQuery);
                        };

                        if (migration.ExpandingDataMigration != null)
                        {
                            // An expanding migration turns one source row into as many destination
                            // rows as ProcessValue yields, one INSERT each.
                            foreach (var expandedValue in ProcessValue(rowOrRows, migration.ExpandingDataMigration))
                            {
                                columnValuesSqlResolver(migration.ExpandingDataMigration, expandedValue);
                            }
                        }
                        else
                        {
                            // Runs before the reference UPDATE, because that statement needs the
                            // standard values this INSERT produced.
                            columnValuesSqlResolver(null, null);
                            if (migration.ReferenceMigration?.ReferringTable == ReferringTable.Source)
                            {
                                // Points the source row at the newly inserted row by writing that
                                // row's standard ID value into the referring column.
                                // ValidateMigrations rules out both excluded standard columns with
                                // a reference and expanding migrations with a source reference, so
                                // standardColumnValues is set here and a single new row exists.
                                string updateQuery = $"UPDATE \"{migration.SourceTable}\" SET \"{migration.ReferenceMigration.ReferringColumn}\" = " + FormatValue(standardColumnValues[_idColumnName]) +
                                                $" WHERE \"{_idColumnName}\" = " + FormatValue(rowOrRows, _idColumnName);
                                sqlExecute(updateQuery);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.Error("An error occurred while running post-data migration", exception);

                // Statements already passed to sqlExecute before the failure are not undone here.
                throw;
            }
        }

        /// <summary>
        /// Rejects option combinations that the run phases cannot express, throwing
        /// NotSupportedException before any data is read.
        /// </summary>
        private void ValidateMigrations()
        {
            foreach (InternalDataMigration key in _migrations.Keys)
            {
                if (key.ExpandingDataMigration != null)
                {
                    // An update writes one row per source row, so it cannot create the several
                    // rows an expansion needs.
                    AssertSupported(!key.IsUpdate, "Cannot combine expanding data migration with same source and destination table; cannot expand into the same table");
                    // The source row has one referring column and could not point to several
                    // expanded rows.
                    AssertSupported(key.ReferenceMigration == null || key.ReferenceMigration.ReferringTable != ReferringTable.Source, "Cannot combine expanding data migration with reference migration having referring table set to source; possible single reference to multiple expanded rows");
                }
                if (key.ExcludeStandardColumns)
                {
                    // The UPDATE's WHERE clause and the ID grouping both rely on the ID column,
                    // which only the standard columns supply.
                    AssertSupported(!key.IsUpdate, "Cannot combine exclusion of standard columns with same source and destination table; update statements cannot be generated when " + _idColumnName + " is missing");
                    // Both reference directions write or read the ID column.
                    AssertSupported(key.ReferenceMigration == null, "Cannot combine exclusion of standard columns with reference migration; " + _idColumnName + " missing");
                    // Provider joins match on the ID column of the source table.
                    AssertSupported(key.DataMigrations.All(x => x.DataProvider == null), "Cannot combine exclusion of standard columns with data migrations using data providers; " + _idColumnName + " missing");
                }
            }
        }

        private static string GetDynamicAssemblyName(string table)
        {
            // Example: prefix DYNAMIC_ASSEMBLY_NAME, migration class AddOrders and table Orders
            // give "<prefix>-AddOrders-Orders".
            return string.Join("-", DYNAMIC_ASSEMBLY_NAME, typeof(TDbMigration).Name, table);
        }

        private void AssertValidOperation(bool condition, string errorMessage)
        {
            // Used for calls made in the wrong order relative to the started flag.
            Assert<InvalidOperationException>(condition, errorMessage);
        }

        private void AssertSupported(bool condition, string errorMessage)
        {
            // Used for unsupported configurations and standard column versions.
            Assert<NotSupportedException>(condition, errorMessage);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        private void Assert<TException>(bool condition, string errorMessage)
            where TException : Exception
        {
            // Passing conditions return without logging.
            if (condition)
            {
                return;
            }

            // The failure is logged with the exception type name before throwing, so it appears in
            // the log even if the caller swallows the exception.
            _logger.Error(typeof(TException).Name + ": " + errorMessage);

            // Creates the exception through its single string constructor; any TException used
            // must have a public constructor taking just the message.
            throw (Exception)Activator.CreateInstance(typeof(TException), errorMessage);
        }

        /// <summary>
        /// Produces SELECT, FROM, LEFT JOINs and an optional WHERE, with every table and column
        /// name in double quotes.
        /// </summary>
        private string BuildDataSelectionQuery(InternalDataMigration migration, IEnumerable<Column> columns)
        {
            // Each column becomes "Table"."Name" AS "Alias", for example "Customers"."Name" AS
            // "CustName".
            string selectQuery = "SELECT "
                + string.Join(", ", columns.Select(x => string.Format(CultureInfo.InvariantCulture, "\"{0}\".\"{1}\" AS \"{2}\"", x.Table, x.Name, x.Alias))
            );
            string tableQuery = string.Format(CultureInfo.InvariantCulture, " FROM \"{0}\"", migration.SourceTable);
            // A single reference adds one LEFT JOIN. From the source, Orders.CustomerId joins the
            // selector table's ID; otherwise the selector table's referring column joins Orders'
            // ID. A multi reference adds two joins through its mapping table. Identical join
            // strings from several selectors on the same table are emitted once.
            string joinQuery = string.Join("", migration.DataMigrations.Where(x => x.DataProvider != null)
                .SelectMany(x => x.DataProvider.DataSelectors)
                .Where(x => x.Reference != null)
                .Select(x => new { DataSelector = x, SingleReference = x.Reference as SingleReference, MultiReference = x.Reference as MultiReference })
                .Select(x =>
                    x.SingleReference == null ?
                        $" LEFT JOIN \"{x.MultiReference.MappingTable}\" ON \"{migration.SourceTable}\".\"{_idColumnName}\" = \"{x.MultiReference.MappingTable}\".\"{x.MultiReference.SourceReferringColumn}\"" +
                            $" LEFT JOIN \"{x.DataSelector.Table}\" ON \"{x.MultiReference.MappingTable}\".\"{x.MultiReference.DestinationReferringColumn}\" = \"{x.DataSelector.Table}\".\"{_idColumnName}\""
                    :
                        $" LEFT JOIN \"{x.DataSelector.Table}\" ON " + (x.SingleReference.ReferringTable == ReferringTable.Source ?
                            $"\"{migration.SourceTable}\".\"{x.SingleReference.ReferringColumn}\" = \"{x.DataSelector.Table}\".\"{_idColumnName}\""
                        :
                            $"\"{migration.SourceTable}\".\"{_idColumnName}\" = \"{x.DataSelector.Table}\".\"{x.SingleReference.ReferringColumn}\"")
                )
                .Distinct()
            );
            // The condition always applies to a column of the source table, with its value
            // formatted by FormatValue.
            string whereQuery = migration.MigrationCondition == null ? string.Empty : string.Format(CultureInfo.InvariantCulture, " WHERE \"{0}\".\"{1}\" {2} {3}", migration.SourceTable, migration.MigrationCondition.Column, migration.MigrationCondition.Operator.ToDbString(), FormatValue(migration.MigrationCondition.Value));
            // The parts are concatenated without separators because each part already begins with
            // its own leading space.
            return selectQuery + tableQuery + joinQuery + whereQuery;
        }

        /// <summary>
        /// Immutable record of one registration; as a dictionary key it is compared by reference.
        /// </summary>
        private class InternalDataMigration
        {
            public InternalDataMigration(string sourceTable, string destinationTable, bool excludeStandardColumns, IMigrationCondition migrationCondition, IReferenceMigration referenceMigration, IDefaultData defaultData, IExpandingDataMigration expandingDataMigration, IDataMigration[] dataMigrations)
            {
                // Both names are stored without the "dbo." prefix, so the generated SQL and
                // IsUpdate see the bare table names.
                SourceTable = CleanTableName(sourceTable);
                DestinationTable = CleanTableName(destinationTable);
                ExcludeStandardColumns = excludeStandardColumns;
                MigrationCondition = migrationCondition;
                ReferenceMigration = referenceMigration;
                DefaultData = defaultData;
                ExpandingDataMigration = expandingDataMigration;
                DataMigrations = dataMigrations;
            }

            public string SourceTable { get; }

            public string DestinationTable { get; }

            public bool ExcludeStandardColumns { get; }

            public IMigrationCondition MigrationCondition { get; }

            public IReferenceMigration ReferenceMigration { get; }

            public IDefaultData DefaultData { get; }

            public IExpandingDataMigration ExpandingDataMigration { get; }

            public IDataMigration[] DataMigrations { get; }

            /// <summary>
            /// Compared after prefix removal and ignoring case, so "dbo.Orders" and "orders" count
            /// as the same table and produce an update migration.
            /// </summary>
            public bool IsUpdate => SourceTable.Equals(DestinationTable, StringComparison.OrdinalIgnoreCase);

            /// <summary>
            /// Only the exact lowercase "dbo." prefix is removed; "DBO.Orders" stays unchanged, and
            /// a null name throws when StartsWith is called.
            /// </summary>
            private static string CleanTableName(string tableName)
            {
                // Remove "dbo." from table name
                if (tableName.StartsWith("dbo.", StringComparison.Ordinal))
                {
                    // Example: "dbo.Orders" becomes "Orders".
                    return tableName.Substring(4);
                }

                return tableName;
            }
        }

        /// <summary>
        /// One entry of the select list; Alias is both the SQL column alias and the property name
        /// on the emitted row type.
        /// </summary>
        private struct Column
        {
            /// <summary>
            /// Table owning the column, used to qualify it in the SELECT.
            /// </summary>
            public string Table;
            public string Name;
            public string Alias;
            /// <summary>
            /// CLR type given to the emitted property, so the query result is read into this type.
            /// </summary>
            public Type Type;
        }
    }
}
