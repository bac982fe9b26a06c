/*
 * Brings the database into line with the model around schema migrations. It deletes rows flagged
 * Deleted when the applied migration history is older than a given migration, removes duplicate
 * rows of keyed entities and puts unique indexes on their key columns, and rewrites foreign-key
 * delete rules to match model relations. Entity maps come from calling the generic GetEntityMap
 * through reflection for each model type, and the SQL is built and run by helpers from the base
 * class. A post-migration status is kept in a log table keyed by the newest migration id and the
 * step name, and every failed database operation throws with the underlying error attached.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using EntityFramework.Extensions;
using EntityFramework.Mapping;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Database.Information;
using Repository.Core.Database.QuerySupport;
using Repository.Core.Repository.Database;
using Repository.Core.Repository.Database.Common;
using Repository.Domain;
using Repository.Domain.Model.Interfaces;
using Repository.Core.Database;

namespace Repository.Core.Database
{
    /// <summary>
    /// Each public operation logs a start and a finish message, and the helper methods throw as
    /// soon as a database call returns anything but Ok, so later steps in the same operation do not
    /// run.
    /// </summary>
    internal class DataIntegrity : DataIntegrityQuerySupport, IDataIntegrity
    {
        public DataIntegrity(IQSLogManager logManager,
            IRepositoryDatabaseInformation databaseInformation) : base(logManager, databaseInformation)
        {
        }

        public void CleanSoftDeletedRecords()
        {
            _log.Info("Start data integrity check");

            var migrationList = DbGetMigrationIdList();

            // Migration ids start with a timestamp, so an ordinal comparison orders them in time.
            // Cleanup runs only when the newest applied migration is older than RF_All_Deleted_SyncDate; an empty
            // history skips it.
            if (migrationList.Any() &&
                string.Compare(migrationList.Max(), RF_ALL_DELETED_SYNCDATE_MIGRATION_ID, StringComparison.OrdinalIgnoreCase) < 0)
            {
                // Tables are emptied of flagged rows in dependency order, as prepared by
                // DbGetEntityTables.
                DbCleanSoftDeletedRecords();
            }
            
            _log.Info("Finished data integrity check");
        }


        /// <summary>
        /// Collects an entity map and its key property names for every model type that declares at
        /// least one key, then fixes duplicates before touching indexes.
        /// </summary>
        public void HandleUniqueness(IDatabaseContext context)
        {
            _log.Info("Start handling of duplicated Keyed Objects");
            IList<Tuple<EntityMap, string[]>> keyMaps = new List<Tuple<EntityMap, string[]>>();
            // The context must be the concrete DatabaseContext, otherwise the cast throws; types
            // with an empty key list are filtered out here.
            foreach (var typeKeyPair in ((DatabaseContext) context).ModelEntityTypesWithKeys.Where(x => x.Value.Any()))
            {
                // The entity type is only known at runtime, so the generic method is closed over
                // it with MakeGenericMethod; the instance passed to Invoke is ignored because the
                // method is static.
                var entityMap = (EntityMap) _getEntityMapMethod.MakeGenericMethod(typeKeyPair.Key)
                    .Invoke(this, new object[] {context});
                keyMaps.Add(new Tuple<EntityMap, string[]>(entityMap, typeKeyPair.Value));
            }

            // Duplicates must be resolved first, because the database refuses to create a unique
            // index on a table that still holds duplicate key values.
            DbHandleDuplicatedKeyedObjects(keyMaps);
            DbHandleUniqueIndexes(keyMaps);

            _log.Info("Finished handling of duplicated Keyed Objects");
        }

        public void HandleForeignKeys(IDatabaseContext context)
        {
            _log.Info("Start handling of foreign keys");
            // Existing constraints are read once, keyed by the unquoted name of the referencing
            // table, and shared by every relation lookup below.
            var existingForeignKeys = DbGetForeignKeys();

            var tableMaps = new Dictionary<Type, EntityMap>();
            // Only repository object types whose map is not null end up in tableMaps, so relations
            // are resolved only between mapped types.
            foreach (var type in ModelRegistry.ModelClasses.Where(ModelRegistry.IsRepositoryObjectType))
            {
                var tableMap = (EntityMap) _getEntityMapMethod.MakeGenericMethod(type)
                    .Invoke(this, new object[] {context});
                if (tableMap != null)
                {
                    tableMaps.Add(type, tableMap);
                }
            }


            var foreignKeysToChange = new List<ForeignKeyConstraint>();
            foreach (var type in tableMaps.Keys)
            {
                var detailsType = type;
                // Only forward relations are walked, so each relation is considered once from its
                // owning type.
                foreach (var relation in ModelRegistry.LookupRelations(detailsType,
                    ModelRelationDirection.Forward, ModelRelationKind.Any,
                    ModelRelationPlurality.Any, ModelRelationOptionality.Any))
                {
                    foreignKeysToChange.AddRange(GetForeignKeysToChange(relation, tableMaps, existingForeignKeys));
                }
            }

            DbUpdateForeignKeys(foreignKeysToChange);
            _log.Info("Finished handling of foreign keys");
        }


        /// <summary>
        /// Returns the existing constraints behind one relation whose delete rule differs from the
        /// rule the relation calls for, copied with the new rule. Both relation.Type and
        /// RelatedToType must be keys of entityMaps, otherwise the indexer throws.
        /// </summary>
        private List<ForeignKeyConstraint> GetForeignKeysToChange(ModelRelation relation,
            Dictionary<Type, EntityMap> entityMaps,
            IDictionary<string, IList<ForeignKeyConstraint>> existingForeignKeys)
        {
            var map = entityMaps[relation.Type];
            var relatedType = relation.RelatedToType;
            var relatedMap = entityMaps[relatedType];

            List<ForeignKeyConstraint> constraints = new List<ForeignKeyConstraint>();
            // For a child relation the constraint sits on the related table and points back at
            // this type's table.
            if (relation.IsChild)
            {
                constraints = existingForeignKeys[DatabaseUtil.Unquote(relatedMap.PgTableName)].Where(fk =>
                    fk.ForeignTableName == DatabaseUtil.Unquote(map.PgTableName)).ToList();
            }
            else
            {
                // For a reference the constraint is looked up on the table that holds the mapped
                // property, pointing at the related table.
                var propMap = map.PropertyMaps.ContainsKey(relation.RelatedByPropertyName) ? map.PropertyMaps[relation.RelatedByPropertyName] : null;
                if (map.PropertyMaps.ContainsKey(relation.RelatedByPropertyName))
                {
                    constraints = existingForeignKeys[DatabaseUtil.Unquote(propMap.PgTableName)]
                        .Where(fk => fk.ForeignTableName == DatabaseUtil.Unquote(relatedMap.PgTableName)).ToList();
                }

                
                
                if (!relation.IsSingle && propMap != null)
                {
                    // collection reference so the actual fk constraint is in the related map
                    constraints.AddRange(existingForeignKeys[DatabaseUtil.Unquote(propMap.PgTableName)].Where(fk =>
                        fk.ForeignTableName == DatabaseUtil.Unquote(map.PgTableName)));
                }
            }

            var deleteRule = GetForeignKeyDeleteRule(relation);

            // Constraints that already carry the wanted rule are dropped from the result, so no
            // statement is issued for them.
            return constraints.Where(fk => fk.DeleteRule != deleteRule).Select(fk =>
                new ForeignKeyConstraint(fk.ConstraintName, fk.TableName, fk.ColumnName, fk.ForeignTableName,
                    fk.ForeignColumnName, deleteRule)).ToList();
        }

        /// <summary>
        /// An optional single reference that is not a child gets SET NULL, so deleting the
        /// referenced row clears the column; child relations, required references and collections
        /// get CASCADE. Example: IsChild false, IsOptional true, IsSingle true gives SET NULL;
        /// IsChild true gives CASCADE.
        /// </summary>
        private static string GetForeignKeyDeleteRule(ModelRelation relation)
        {
            if (!relation.IsChild && relation.IsOptional && relation.IsSingle)
            {
                return "SET NULL";
            }

            return "CASCADE";
        }


        /// <summary>
        /// Ensures the log table exists before reading it, then checks the PostMigration entry for
        /// the newest migration id; any error code other than Ok, or any status other than SUCCEED,
        /// means the step still has to run.
        /// </summary>
        public bool PostMigrationNeeded()
        {
            ExecuteCreateMigrationLogTable();
            string status;
            var result = ExecuteGetMigrationLog(DbGetMigrationIdList().Max(), MIGRATION_STEP_POST, out status);
            return result.ErrorCode != PgErrorCode.Ok || status != MIGRATION_STATUS_SUCCEED;
        }

        public void PostMigrationFinish()
        {
            UpdateMigrationLog(DbGetMigrationIdList().Max(), MIGRATION_STEP_POST, MIGRATION_STATUS_SUCCEED, string.Empty);
        }

        public void PostMigrationFail(Exception ex)
        {
            // The stored error text is the exception message followed by its stack trace.
            UpdateMigrationLog(DbGetMigrationIdList().Max(), MIGRATION_STEP_POST, MIGRATION_STATUS_FAILED, ex.Message + ": " + ex.StackTrace);
        }

        /// <summary>
        /// Works as an upsert: the update runs first and an insert follows only when it matched no
        /// row. Example: the first call for a migration id updates 0 rows and inserts one; later
        /// calls update that row.
        /// </summary>
        private void UpdateMigrationLog(string migrationId, string migrationStep, string status, string errorLog)
        {
            int recordCount;
            var result = ExecuteUpdateMigrationLog(migrationId, migrationStep, status, errorLog, out recordCount);
            if (result != PgOperationResult.Ok)
            {
                throw new Exception("Failed to update MigrationLog table", result.GetException());
            }
            if (recordCount == 0)
            {
                result = ExecuteInsertMigrationLog(migrationId, migrationStep, status, errorLog);
                if (result != PgOperationResult.Ok)
                {
                    throw new Exception("Failed to insert into MigrationLog table", result.GetException());
                }
            }
        }

        /// <summary>
        /// Invoked only through _getEntityMapMethod, which closes T over the model type; it reads
        /// the mapping from the object context behind the DbSet.
        /// </summary>
        private static EntityMap GetEntityMap<T>(IDatabaseContext context) where T : class, IPersistableObject
        {
            return context.GetDbSet<T>().ToObjectQuery().GetContext().GetMap<T>();
        }

        /// <summary>
        /// One DELETE per entity table for rows whose Deleted column is true, run together as a
        /// single query set, with a count logged for each table that lost rows.
        /// </summary>
        private void DbCleanSoftDeletedRecords()
        {
            var tableNames = DbGetEntityTables();

            var dbQuerySet = new DatabaseQuerySet();
            foreach (var tableName in tableNames)
            {
                // Double quotes inside the table name are doubled so the name stays a single
                // quoted identifier.
                dbQuerySet.Add(
                    new DatabaseQuery(
                        string.Format(CultureInfo.InvariantCulture, "DELETE FROM \"{0}\" WHERE \"{1}\" = true", tableName.Replace("\"", "\"\""),
                            "Deleted"), false));
            }

            PgOperationResult result = ExecuteNonQuery(dbQuerySet, 1800);
            if (result == PgOperationResult.Ok)
            {
                // Query i in the set belongs to table i, because both were filled in the same loop
                // order.
                for (int i = 0; i < tableNames.Count; i++)
                {
                    if (dbQuerySet[i].ExecutionResultSet.First().ImpactedRows > 0)
                    {
                        _log.Info(Format.AsInvariant(
                            $"Removed soft deleted entities from table {tableNames[i]}. record count: {dbQuerySet[i].ExecutionResultSet.First().ImpactedRows}"));
                    }
                }
            }
            else
            {
                throw new Exception("Failed to remove soft deleted records", result.GetException());
            }
        }

        /// <summary>
        /// For each keyed map, the key property names are turned into column names, duplicate rows
        /// are read, and only tables that have duplicates get an update query. tableNames is kept
        /// parallel to dbQuerySet so the results can be logged per table.
        /// </summary>
        private void DbHandleDuplicatedKeyedObjects(IList<Tuple<EntityMap, string[]>> keyMaps)
        {
            var tableNames = new List<string>();
            var dbQuerySet = new DatabaseQuerySet();
            foreach (var modelKeyMap in keyMaps)
            {
                var map = modelKeyMap.Item1;
                var keyProperties = modelKeyMap.Item2;
                var keyColumnList = map.PropertyMaps.Where(p => keyProperties.Contains(p.Value.Property.Name))
                    .Select(p => p.Value.ColumnName).ToList();

                IList<object[]> dupRecords;
                // A failed read of one table aborts the whole method before any update has run.
                var result = ReadAllRows(GetQueryGetDuplicatedRecords(map.PgTableName, keyColumnList),
                    out dupRecords);
                if (result != PgOperationResult.Ok)
                {
                    throw new Exception(
                        $"Failed to get duplicated records for table {map.PgTableName} on key fields {string.Join(",", keyColumnList)}", result.GetException());
                }
                if (dupRecords.Count > 0)
                {
                    _log.Info(
                        $"Duplicated records found in table {map.PgTableName} with key values of {string.Join(",", keyColumnList)}");
                    tableNames.Add(map.PgTableName);
                    dbQuerySet.Add(GetQueryUpdateDuplicatedRecords(map.PgTableName, keyColumnList));
                }
            }

            // All collected update queries run together after every table has been inspected.
            PgOperationResult updateResult = ExecuteNonQuery(dbQuerySet, 0);
            if (updateResult == PgOperationResult.Ok)
            {
                for (int i = 0; i < tableNames.Count; i++)
                {
                    if (dbQuerySet[i].ExecutionResultSet.First().ImpactedRows > 0)
                    {
                        _log.Info(Format.AsInvariant(
                            $"Updated duplicated entities from table {tableNames[i]}. record count: {dbQuerySet[i].ExecutionResultSet.First().ImpactedRows}"));
                    }
                }
            }
            else
            {
                throw new Exception("Failed to update duplicated records", updateResult.GetException());
            }
        }

        /// <summary>
        /// For each keyed map, existing indexes are compared with the key columns. Example with
        /// keys [A,B]: a non-unique index on [B,A] is dropped and replaced; a unique one on [B,A]
        /// is kept and no index is created; an index on [A] alone is dropped; an index on [A,C] is
        /// left alone.
        /// </summary>
        private void DbHandleUniqueIndexes(IList<Tuple<EntityMap, string[]>> keyMaps)
        {
            foreach (var modelKeyMap in keyMaps)
            {
                var map = modelKeyMap.Item1;
                var keyProperties = modelKeyMap.Item2;
                var keyColumnList = map.PropertyMaps.Where(p => keyProperties.Contains(p.Value.Property.Name))
                    .Select(p => p.Value.ColumnName).ToList();

                var existingIndexes = DbGetDatabaseIndexes(map.PgTableName);

                bool uniqueIndexAlreadyExists = false;
                foreach (var databaseIndex in existingIndexes)
                {
                    bool dropIndex = false;
                    // The two Except checks test set equality, so column order and repeated names
                    // are ignored.
                    if (!keyColumnList.Except(databaseIndex.ColumnNames).Any() &&
                        !databaseIndex.ColumnNames.Except(keyColumnList).Any())
                    {
                        if (!databaseIndex.Unique)
                        {
                            dropIndex = true;
                        }
                        else
                        {
                            uniqueIndexAlreadyExists = true;
                        }
                    }
                    else if (databaseIndex.ColumnNames.Count == 1 &&
                             keyColumnList.Contains(databaseIndex.ColumnNames.First()))
                    {
                        // if index is on one of the keyproperties but does not equal it then it must be dropped
                        dropIndex = true;
                    }

                    if (dropIndex)
                    {
                        PgOperationResult dropResult =
                            ExecuteNonQuery(new DatabaseQuery(@"DROP INDEX """ + databaseIndex.Name.Replace("\"", "\"\"") + @"""", false), 0);
                        if (dropResult == PgOperationResult.Ok)
                        {
                            _log.Info($"Non-unique index {databaseIndex.Name} dropped on table {map.PgTableName}");
                        }
                        else
                        {
                            throw new Exception($"Failed to drop index {databaseIndex.Name} on table {map.PgTableName}",
                                dropResult.GetException());
                        }
                    }
                }

                // A unique index is created only when no matching unique index was found, so a
                // repeated run creates nothing new.
                if (!uniqueIndexAlreadyExists)
                {
                    var createResult = ExecuteNonQuery(GetQueryCreateIndex(map.PgTableName, keyColumnList, true), 0);
                    if (createResult == PgOperationResult.Ok)
                    {
                        _log.Info(
                            $"Unique index created on table {map.PgTableName} with fields {string.Join(",", keyColumnList)}");
                    }
                    else
                    {
                        throw new Exception($"Failed to create unique index  on table {map.PgTableName}",
                            createResult.GetException());
                    }
                }
            }
        }


        /// <summary>
        /// Returns the applied migration ids in ascending order; a missing history table
        /// (NotExists) gives an empty list instead of an error.
        /// </summary>
        private IList<string> DbGetMigrationIdList()
        {
            const string sqlString = "SELECT \"MigrationId\" FROM \"__MigrationHistory\" ORDER BY 1";

            IList<object[]> rows;
            var result = ReadAllRows(new DatabaseQuery(sqlString, false), out rows);
            if (result == PgOperationResult.Ok)
            {
                return rows.Select(x => x[0].ToString()).ToList();
            }
            
            if (result.ErrorCode == PgErrorCode.NotExists)
            {
                return new string[0];
            }

            throw new Exception("Failed to get MigrationIds from database." + result.Message, result.GetException());
        }

        /// <summary>
        /// Table names are visited alphabetically and placed so each table comes after the tables
        /// it references; reversing the list then puts referencing tables first, so their rows are
        /// deleted before the rows they point to.
        /// </summary>
        private IList<string> DbGetEntityTables()
        {
            IList<string> tableNames;
            IList<object[]> rows;
            var result = ReadAllRows(GetQueryGetTables(), out rows);
            if (result == PgOperationResult.Ok)
            {
                tableNames = rows.Select(x => x[0].ToString()).ToList();
            }
            else
            {
                throw new Exception("Failed to get Entity tables from database." + result.Message, result.GetException());
            }

            var orderedTableNames = new List<string>();

            var foreignKeys = DbGetForeignKeys();

            foreach (var tableName in tableNames.OrderBy(x => x))
            {
                AddOrderedTableName(tableName, foreignKeys, orderedTableNames);
            }

            orderedTableNames.Reverse();

            return orderedTableNames;
        }

        /// <summary>
        /// Depth-first placement: the tables referenced by this table's constraints are added
        /// before the table itself, and a table already in the list is skipped. Example: if orders
        /// references customers, customers is added first, then orders.
        /// </summary>
        private static void AddOrderedTableName(string tableName, IDictionary<string, IList<ForeignKeyConstraint>> foreignKeys, ICollection<string> orderedTableNames)
        {
            if (orderedTableNames.Contains(tableName))
            {
                return;
            }

            IList<ForeignKeyConstraint> constraints;
            if (foreignKeys.TryGetValue(tableName, out constraints))
            {
                foreach (var refTableName in constraints.Select(x => x.ForeignTableName))
                {
                    AddOrderedTableName(refTableName, foreignKeys, orderedTableNames);
                }
            }

            orderedTableNames.Add(tableName);
        }

        /// <summary>
        /// Each row describes one column of one index: table, index name, column, unique flag. Rows
        /// with the same index name are merged, so a two-column index arrives as two rows and
        /// becomes one entry with both columns in row order.
        /// </summary>
        private IList<DatabaseIndex> DbGetDatabaseIndexes(string tableName)
        {
            IList<object[]> rows;
            var dbresult = ReadAllRows(GetQueryGetTableIndexes(tableName), out rows);
            if (dbresult != PgOperationResult.Ok)
            {
                throw new Exception("Failed to get indexes for table " + tableName, dbresult.GetException());
            }

            IList<DatabaseIndex> indexes = new List<DatabaseIndex>();
            foreach (var row in rows)
            {
                var idxName = row[1].ToString();
                var existingIndex = indexes.FirstOrDefault(idx => idx.Name == idxName);
                if (existingIndex == null)
                {
                    indexes.Add(new DatabaseIndex
                    {
                        Name = idxName, TableName = row[0].ToString(),
                        ColumnNames = new List<string>{ row[2].ToString()}, Unique = (bool) row[3]
                    });
                }
                else
                {
                    existingIndex.ColumnNames.Add(row[2].ToString());
                }
            }
            return indexes;
        }

        /// <summary>
        /// Each row is one constraint column: name, table, column, foreign table, foreign column,
        /// delete rule. Entries are grouped under the referencing table name, which is the key
        /// GetForeignKeysToChange and AddOrderedTableName look up.
        /// </summary>
        private IDictionary<string, IList<ForeignKeyConstraint>> DbGetForeignKeys()
        {
            IList<object[]> rows;
            var result = ReadAllRows(GetQueryGetForeignKeys(), out rows);
            if (result != PgOperationResult.Ok)
            {
                throw new Exception("Failed to get foreign key constrains from database", result.GetException());
            }

            IDictionary<string, IList<ForeignKeyConstraint>> foreignKeys =
                new Dictionary<string, IList<ForeignKeyConstraint>>();

            foreach (var row in rows)
            {
                var tableName = row[1].ToString();
                if (!foreignKeys.TryGetValue(tableName, out var fks))
                {
                    fks = new List<ForeignKeyConstraint>();
                    foreignKeys.Add(tableName, fks);
                }

                fks.Add(new ForeignKeyConstraint(row[0].ToString(),
                    row[1].ToString(),
                    row[2].ToString(),
                    row[3].ToString(),
                    row[4].ToString(),
                    row[5].ToString()));
            }

            return foreignKeys;
        }

        /// <summary>
        /// One update query per changed constraint, run together as a single set; an empty list
        /// still goes through ExecuteNonQuery.
        /// </summary>
        private void DbUpdateForeignKeys(List<ForeignKeyConstraint> foreignKeysToChange)
        {
            var querySet = new DatabaseQuerySet();

            foreignKeysToChange.ForEach(fk => { querySet.Add(GetQueryUpdateForeignKey(fk)); });

            var result = ExecuteNonQuery(querySet, 0);
            if (result != PgOperationResult.Ok)
            {
                throw new Exception("Failed to foreign keys", result.GetException());
            }
        }


        /// <summary>
        /// Compared with the newest applied migration id to decide whether soft-deleted rows are
        /// removed.
        /// </summary>
        private const string RF_ALL_DELETED_SYNCDATE_MIGRATION_ID = "201706260920273_RF_All_Deleted_SyncDate";
        private const string MIGRATION_STEP_PRE = "PreMigration";
        private const string MIGRATION_STEP_POST = "PostMigration";
        private const string MIGRATION_STATUS_SUCCEED = "SUCCEED";
        private const string MIGRATION_STATUS_FAILED = "FAILED";
        /// <summary>
        /// Resolved once per type so HandleUniqueness and HandleForeignKeys can close it over each
        /// model type.
        /// </summary>
        private static readonly MethodInfo _getEntityMapMethod = typeof(DataIntegrity)
            .GetMethod(nameof(GetEntityMap), BindingFlags.Static | BindingFlags.NonPublic);
    }
}
