/*
 * Keeps a PostgreSQL repository database consistent with the entity model around migrations,
 * working mostly through raw queries built by the PgQuerySupport base class and run through
 * PgDatabase. It can remove rows flagged Deleted in every entity table, rewrite duplicated key
 * values and then enforce them with unique indexes, and align foreign key delete rules with the
 * model's relation metadata. HandleUniqueness and HandleForeignKeys read Entity Framework mappings
 * through a reflective call to the generic GetEntityMap, so every model type must be mapped by the
 * given context. A migration log table records the post-migration step per newest migration id,
 * and PostMigrationNeeded, PostMigrationFinish and PostMigrationFail read and upsert its row.
 */
using EntityFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Database;
using Repository.Core.Repository.Database;
using Repository.Core.Repository.Database.Common;
using Repository.Domain;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Repository.Core.Migrations.Support
{
    /// <summary>
    /// Stateless apart from the logger; every public method reads the current schema or migration
    /// history again instead of caching it between calls.
    /// </summary>
    internal class DataIntegritySupport : PgQuerySupport, IDataIntegritySupport
    {
        private const string RF_ALL_DELETED_SYNCDATE_MIGRATION_ID = "201706260920273_RF_All_Deleted_SyncDate";
        /// <summary>
        /// Step and status values stored in the migration log table; PostMigrationNeeded treats any
        /// Status other than SUCCEED as unfinished.
        /// </summary>
        private const string MIGRATION_STEP_PRE = "PreMigration";
        private const string MIGRATION_STEP_POST = "PostMigration";
        private const string MIGRATION_STATUS_SUCCEED = "SUCCEED";
        private const string MIGRATION_STATUS_FAILED = "FAILED";

        private readonly IQSLog _logger; 

        public DataIntegritySupport(IQSLogManager logManager)
        {
            _logger = logManager.GetLogger(Facility.DATA, typeof(DataIntegritySupport));
        }

        /// <summary>
        /// Deletes entities marked as SoftDeleted. Should be earlier than the migration where Deleted was repurposed for SoftDelete
        /// </summary>
        public void CleanSoftDeletedRecords()
        {
            _logger.Info("Start data integrity check");

            // Rows come back ordered by MigrationId, and the string Max is taken because ids
            // compare correctly as ordinal text.
            var migrationIds = DbGetMigrationIdList();
            // Cleanup runs only when the newest applied migration sorts before RF_ALL_DELETED_SYNCDATE_MIGRATION_ID.
            // For example, "201705..." runs it, while "201706260920273..." or anything later skips
            // it. An empty history skips it as well.
            if (migrationIds.Any() && string.Compare(migrationIds.Max(), RF_ALL_DELETED_SYNCDATE_MIGRATION_ID, StringComparison.OrdinalIgnoreCase) < 0)
            {
                DbCleanSoftDeletedRecords();
            }

            _logger.Info("Finished data integrity check");
        }

        /// <summary>
        /// Updates duplicated values of objects tagged with [Key] attribute
        /// </summary>
        public void HandleUniqueness(IDatabaseContext context)
        {
            _logger.Info("Start handling of duplicated Keyed Objects");

            IList<Tuple<EntityFramework.Mapping.EntityMap, string[]>> keyMaps = new List<Tuple<EntityFramework.Mapping.EntityMap, string[]>>();
            // The context must be a DatabaseContext, or the cast throws; only types that declare
            // at least one key property are processed.
            foreach (var entityTypesWithKey in ((DatabaseContext)context).ModelEntityTypesWithKeys.Where(x => x.Value.Any()))
            {
                // GetEntityMap is generic and the entity types are known only at run time, so it
                // is found by name and closed with MakeGenericMethod; renaming or changing that
                // private method breaks this lookup, and its exceptions arrive wrapped in
                // TargetInvocationException.
                var entityMap = (EntityFramework.Mapping.EntityMap)GetType().GetMethod("GetEntityMap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .MakeGenericMethod(entityTypesWithKey.Key).Invoke(this, new object[] { context });
                keyMaps.Add(new Tuple<EntityFramework.Mapping.EntityMap, string[]>(entityMap, entityTypesWithKey.Value));
            }
            
            // Duplicates must be rewritten before DbHandleUniqueIndexes runs, because creating a
            // unique index fails while duplicate key values remain in the table.
            DbHandleDuplicatedKeyedObjects(keyMaps);
            DbHandleUniqueIndexes(keyMaps);

            _logger.Info("Finished handling of duplicated Keyed Objects");
        }

        /// <summary>
        /// Update Foreign key constraints types to CASCADE or SET NULL depending on DbSet hierarchy description
        /// Manually created CASCADE foreign keys might have NO ACTION from Migration steps
        /// </summary>
        public void HandleForeignKeys(IDatabaseContext context)
        {
            _logger.Info("Start handling of foreign keys");

            // Existing constraints are read once, grouped by the table that owns the foreign key
            // column, and shared by every relation checked below.
            IDictionary<string, IList<PgDatabase.ForeignKeyConstraint>> existingForeignKeys = DbGetForeignKeys();
            Dictionary<Type, EntityFramework.Mapping.EntityMap> entityMaps = new Dictionary<Type, EntityFramework.Mapping.EntityMap>();
		    // Types whose map comes back null are left out of entityMaps, so their relations are
		    // never examined in the loop over entityMaps.Keys.
		    foreach (var modelEntityType in ModelRegistry.ModelClasses.Where(ModelRegistry.IsRepositoryObjectType))
		    {
                var entityMap = (EntityFramework.Mapping.EntityMap)GetType().GetMethod("GetEntityMap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .MakeGenericMethod(modelEntityType).Invoke(this, new object[] { context });
                if (entityMap != null)
                {
                    entityMaps.Add(modelEntityType, entityMap);
                }
		    }
            var foreignKeysToChange = new List<PgDatabase.ForeignKeyConstraint>();
            foreach (var modelEntityType in entityMaps.Keys)
            {
                // Only outgoing relations are looked up, so each relation is handled from the side
                // of the type that declares it.
                var modelRelations = ModelRegistry.LookupRelations(modelEntityType, ModelRelationDirection.OUTGOING, ModelRelationKind.Any, 
                    ModelRelationPlurality.Any, ModelRelationOptionality.Any);
                foreach (var modelRelation in modelRelations)
                {
                    foreignKeysToChange.AddRange(GetForeignKeysToChange(modelRelation, entityMaps, existingForeignKeys));
                }
            }
            // All changed constraints go to the database in one query set; an empty list is still
            // passed on.
            DbUpdateForeignKeys(foreignKeysToChange);

            _logger.Info("Finished handling of foreign keys");
        }

        /// <summary>
        /// Compare relation metadata and actual Foreign Key metadata 
        /// </summary>
        /// <param name="relation">Relationship relation descriptor</param>
        /// <param name="entityMaps">Map of entities with mapped metadata</param>
        /// <param name="existingForeignKeys">Actual foreign keys from database</param>
        /// <returns>List of keys to update</returns>
        private List<PgDatabase.ForeignKeyConstraint> GetForeignKeysToChange(ModelRelation relation, Dictionary<Type, EntityFramework.Mapping.EntityMap> entityMaps, 
            IDictionary<string, IList<PgDatabase.ForeignKeyConstraint>> existingForeignKeys)
        {
            // Both ends of the relation must be in entityMaps and the looked-up tables must have
            // an entry in existingForeignKeys, otherwise the dictionary indexers throw
            // KeyNotFoundException.
            var map = entityMaps[relation.Type];
            var relatedType = relation.RelatedToType;
            var relatedMap = entityMaps[relatedType];
            var similarForeignKeys = new List<PgDatabase.ForeignKeyConstraint>();
            // For a child relation the constraint lives on the related (child) table and points
            // back at this type's table.
            if (relation.IsChild)
            {
                // Mapped table names pass through UnquoteTableOrFieldName before they are used as
                // keys or compared with names read from the database catalog.
                similarForeignKeys = existingForeignKeys[UnquoteTableOrFieldName(relatedMap.PgTableName)].Where(
                    fk => fk.ForeignTableName == (UnquoteTableOrFieldName(map.PgTableName))).ToList();
            }
            else
            {
                // For other relations the constraints are looked for on the table of the property
                // named by RelatedByPropertyName, pointing at the related table; that property's
                // map may hold a table other than the entity's own.
                var foreignKeyPropertyMap = map.PropertyMaps.ContainsKey(relation.RelatedByPropertyName) ? map.PropertyMaps[relation.RelatedByPropertyName] : null;
                if (map.PropertyMaps.ContainsKey(relation.RelatedByPropertyName))
                {
                    similarForeignKeys = existingForeignKeys[UnquoteTableOrFieldName(foreignKeyPropertyMap.PgTableName)].Where(
                        fk => fk.ForeignTableName == UnquoteTableOrFieldName(relatedMap.PgTableName)).ToList();
                }
                // A non-single relation additionally collects constraints on that same table that
                // point back at this type's table, so both references of that table are checked.
                if (!relation.IsSingle && foreignKeyPropertyMap != null)
                {
                    similarForeignKeys.AddRange(existingForeignKeys[UnquoteTableOrFieldName(foreignKeyPropertyMap.PgTableName)].Where(
                        fk => fk.ForeignTableName == UnquoteTableOrFieldName(map.PgTableName)));
                }
            }
            similarForeignKeys.ForEach(fk => _logger.Debug($"Found foreign key: ConstraintName={fk.ConstraintName}; TableName={fk.TableName}; ColumnName={fk.ColumnName}; ForeignTableName={fk.ForeignTableName}; ForeignColumnName={fk.ForeignColumnName}; DeleteRule={fk.DeleteRule}"));

            var deleteRule = GetForeignKeyDeleteRule(relation);
            // Only constraints whose delete rule differs are returned, rebuilt with identical
            // names and columns and the wanted rule; matching ones produce no query.
            return similarForeignKeys.Where(fk => fk.DeleteRule != deleteRule).Select(fk => new PgDatabase.ForeignKeyConstraint(fk.ConstraintName,
                fk.TableName, fk.ColumnName, fk.ForeignTableName, fk.ForeignColumnName, deleteRule)).ToList();
        }

        private string GetForeignKeyDeleteRule(ModelRelation relation)
        {
            // Child, required or many-valued relations cascade; only an optional single non-child
            // relation gets SET NULL. For example IsChild=false, IsOptional=true, IsSingle=true
            // gives SET NULL, while the same relation with IsSingle=false gives CASCADE.
            if (relation.IsChild || !relation.IsOptional || !relation.IsSingle)
            {
                return "CASCADE";
            }
            return "SET NULL";
        }

        public bool PostMigrationNeeded()
        {
            // The log table is created before the read so the query has a table to read from; the
            // result of creation is not inspected here.
            CreateMigrationLogTable();

            string errorLog;
            // The row for the newest migration id and the PostMigration step is read; despite its
            // name errorLog receives the Status column value.
            PgOperationResult result = PgDatabase.ReadFirstRow(GetQueryGetMigrationLog(DbGetMigrationIdList().Max(), MIGRATION_STEP_POST), "Status", out errorLog, "QSR");
            // Returns true when the read fails, no row is found or the status is anything but
            // SUCCEED, so a failed or never-run post-migration is repeated.
            return result.ErrorCode != 0 || errorLog != MIGRATION_STATUS_SUCCEED;
        }

        /// <summary>
        /// Notifies postmigration log table about successful migration
        /// </summary>
        public void PostMigrationFinish()
        {
            UpdateMigrationLog(DbGetMigrationIdList().Max(), MIGRATION_STEP_POST, MIGRATION_STATUS_SUCCEED, string.Empty);
        }

        /// <summary>
        /// Notifies postmigration log table about failed migration
        /// </summary>
        public void PostMigrationFail(Exception ex)
        {
            // The exception message and stack trace are stored together as the row's error log.
            UpdateMigrationLog(DbGetMigrationIdList().Max(), MIGRATION_STEP_POST, MIGRATION_STATUS_FAILED, ex.Message + ": " + ex.StackTrace);
        }

        /// <summary>
        /// Creates internal help table that is used to mark migration as completed
        /// </summary>
        /// <returns>DB operation result</returns>
        private PgOperationResult CreateMigrationLogTable()
        {
            return PgDatabase.ExecuteNonQuery(GetQueryCreateMigrationTable(), "QSR");
        }

        /// <summary>
        /// Performs Insert or Update operation on internal help table
        /// </summary>
        /// <param name="migrationId">Migration Id of performed migration</param>
        /// <param name="migrationStep">On which step of pre or post migration the row was updated</param>
        /// <param name="status">Migration step status</param>
        /// <param name="errorLog">Error log for UI</param>
        private PgOperationResult UpdateMigrationLog(string migrationId, string migrationStep, string status, string errorLog)
        {
            // Insert-or-update is done as update first, then insert only when the update touched
            // no row.
            var updateQuery = GetQueryUpdateMigrationLog(migrationId, migrationStep, status, errorLog);
            var result = PgDatabase.ExecuteNonQuery(updateQuery, "QSR");
            if (result != PgOperationResult.Ok)
            {
                throw new Exception("Failed to update MigrationLog table ", result.GetException());
            }

            // ImpactedRows is read from the executed query object; zero means no row yet exists
            // for this migration id and step.
            if (updateQuery.ExecutionResultSet.First().ImpactedRows == 0)
            {
                result = PgDatabase.ExecuteNonQuery(GetQueryInsertMigrationLog(migrationId, migrationStep, status, errorLog), "QSR");
                if (result != PgOperationResult.Ok)
                {
                    throw new Exception("Failed to insert into MigrationLog table ", result.GetException());
                }
            }
            return result;
        }

        private EntityFramework.Mapping.EntityMap GetEntityMap<T>(IDatabaseContext context) where T : class, Domain.Model.Interfaces.IPersistableObject
        {
            // Walks from the DbSet to its object query and context to obtain the Entity Framework
            // mapping of T, which supplies table and column names.
            return context.GetDbSet<T>().ToObjectQuery().GetContext().GetMap<T>();
        }

        /// <summary>
        /// Removes SoftDeleted entities from DB
        /// </summary>
        private void DbCleanSoftDeletedRecords()
        {
            // Table order matters: tables whose rows reference other tables come first, so
            // referencing rows are deleted before the rows they point to.
            IList<string> entityTables = DbGetEntityTables();

            var querySet = new PgDatabase.DatabaseQuerySet();
            foreach (string tableName in entityTables)
            {
                // Embedded double quotes in the table name are doubled so the name stays a single
                // quoted identifier; each table gets one DELETE of rows whose Deleted column is
                // true.
                querySet.Add(new PgDatabase.DatabaseQuery(string.Format(CultureInfo.InvariantCulture, "DELETE FROM \"{0}\" WHERE \"{1}\" = true", tableName.Replace("\"", "\"\""), "Deleted"), false));
            }
            // All deletes run as one query set with a command timeout of 1800 passed to
            // PgDatabase.
            PgOperationResult result = PgDatabase.ExecuteNonQuery(querySet, "QSR", 1800);
            if (result == PgOperationResult.Ok)
            {
                for (int i = 0; i < entityTables.Count; i++)
                {
                    // querySet[i] lines up with entityTables[i] because exactly one query was
                    // added per table in the same order.
                    if (querySet[i].ExecutionResultSet.First().ImpactedRows > 0)
                    {
                        _logger.Info($"Removed soft deleted entities from table {entityTables[i]}. record count: {querySet[i].ExecutionResultSet.First().ImpactedRows}");
                    }
                }
            }
            else
            {
                throw new Exception("Failed to remove soft deleted records", result.GetException());
            }
        }

        private void DbHandleDuplicatedKeyedObjects(IList<Tuple<EntityFramework.Mapping.EntityMap, string[]>> keyMaps)
        {
            List<string> updatedTables = new List<string>();
            PgDatabase.DatabaseQuerySet querySet = new PgDatabase.DatabaseQuerySet();
            foreach (var map in keyMaps)
            {
                var entityMap = map.Item1;
                var keyProperties = map.Item2;
                // Key property names are translated to mapped column names; names with no property
                // map are silently left out of keyColumns.
                List<string> keyColumns = entityMap.PropertyMaps.Where(p => keyProperties.Contains(p.Value.Property.Name)).Select(p => p.Value.ColumnName).ToList();
                IList<object[]> duplicatedEntityIds;
                // Only the count of returned rows is used here, to decide whether this table needs
                // the duplicate update.
                PgOperationResult result = PgDatabase.ReadAllRows(GetQueryGetDuplicatedRecords(entityMap.PgTableName, keyColumns), out duplicatedEntityIds);

                if (result != PgOperationResult.Ok)
                {
                    throw new Exception("Failed to get duplicated records for table " + entityMap.PgTableName + " on key fields " + string.Join(",", keyColumns), result.GetException());
                }
                if (duplicatedEntityIds.Count > 0)
                {
                    _logger.Info("Duplicated records found in table " + entityMap.PgTableName + " with key values of " + string.Join(",", keyColumns));
                    // updatedTables and querySet grow together, so their indexes stay aligned for
                    // the logging loop after execution.
                    updatedTables.Add(entityMap.PgTableName);
                    querySet.Add(GetQueryUpdateDuplicatedRecords(entityMap.PgTableName, keyColumns));
                }
            }

            // The queued updates for all tables run as one query set only after every table was
            // checked, so a read failure stops the method before any update runs.
            PgOperationResult executeResult = PgDatabase.ExecuteNonQuery(querySet, "QSR");
            if (executeResult == PgOperationResult.Ok)
            {
                for (int i = 0; i < updatedTables.Count; i++)
                {
                    if (querySet[i].ExecutionResultSet.First().ImpactedRows > 0)
                    {
                        _logger.Info($"Updated duplicated entities from table {updatedTables[i]}. record count: {querySet[i].ExecutionResultSet.First().ImpactedRows}");
                    }
                }
            }
            else
            {
                throw new Exception("Failed to update duplicated records", executeResult.GetException());
            }
        }

        /// <summary>
        /// Replaces non-unique indexes with unique indexes
        /// </summary>
        private void DbHandleUniqueIndexes(IList<Tuple<EntityFramework.Mapping.EntityMap, string[]>> keyMaps)
        {
            foreach (var map in keyMaps)
            {
                var entityMap = map.Item1;
                var keyProperties = map.Item2;
                // Index columns are compared with the key columns as sets, ignoring order: keys
                // {A,B} match an index on (B,A) but not one on (A,B,C).
                List<string> keyColumns = entityMap.PropertyMaps.Where(p => keyProperties.Contains(p.Value.Property.Name)).Select(p => p.Value.ColumnName).ToList();
                IList<PgDatabase.DatabaseIndex> existing = DbGetDatabaseIndexes(entityMap.PgTableName);
                bool unique = false;
                foreach (var dbIndex in existing)
                {
                    bool dropIndex = false;
                    // An index on exactly the key columns is kept only if already unique; a
                    // non-unique one is dropped and replaced below.
                    if (!keyColumns.Except(dbIndex.ColumnNames).Any() && !dbIndex.ColumnNames.Except(keyColumns).Any())
                    {
                        if (!dbIndex.Unique)
                        {
                            // non-unique index. after key handling it is time to drop it
                            dropIndex = true;
                        }
                        else
                        {
                            // A matching unique index exists, so no new index is created for this
                            // table.
                            unique = true;
                        }
                    }
                    else if (dbIndex.ColumnNames.Count == 1 && keyColumns.Contains(dbIndex.ColumnNames.First()))
                    {
                        // A single-column index on one of the key columns is dropped whether or
                        // not it is unique; with keys {A,B}, an index on (A) is dropped and one on
                        // (A,C) is kept.
                        dropIndex = true;
                    }

                    if (dropIndex)
                    {
                        // The index name is quoted with embedded double quotes doubled, and each
                        // drop runs as its own statement so a failure stops at that index.
                        PgOperationResult operationStatus = PgDatabase.ExecuteNonQuery(new PgDatabase.DatabaseQuery("DROP INDEX \"" + dbIndex.Name.Replace("\"", "\"\"") + "\"", false), "QSR");
                        if (operationStatus == PgOperationResult.Ok)
                        {
                            _logger.Info("Non-unique index " + dbIndex.Name + "dropped on table " + entityMap.PgTableName);
                        }
                        else
                        {
                            throw new Exception("Failed to drop index " + dbIndex.Name + " on table " + entityMap.PgTableName, operationStatus.GetException());
                        }
                    }
                }
                // Without a matching unique index a new unique index on the key columns is
                // created, which relies on duplicates having been rewritten earlier.
                if (!unique)
                {
                    PgOperationResult indexResult = PgDatabase.ExecuteNonQuery(GetQueryCreateIndex(entityMap.PgTableName, keyColumns, true), "QSR");
                    if (indexResult == PgOperationResult.Ok)
                    {
                        _logger.Info("Unique index created on table " + entityMap.PgTableName + " with fields " + string.Join(",", keyColumns));
                    }
                    else
                    {
                        throw new Exception("Failed to create unique index  on table " + entityMap.PgTableName, indexResult.GetException());
                    }
                }
            }
        }
        /// <summary>
        /// Gets list of migration steps(IDs) possible values is QSR_?.cs migration files
        /// </summary>
        /// <returns>List of MigrationId</returns>
        private IList<string> DbGetMigrationIdList()
        {
            IList<object[]> migrationIds;
            // MigrationId values are read ordered by the first column, giving ascending ids.
            PgDatabase.DatabaseQuery query = new PgDatabase.DatabaseQuery("SELECT \"MigrationId\" FROM \"__MigrationHistory\" ORDER BY 1", false);
            PgOperationResult result = PgDatabase.ReadAllRows(query, out migrationIds);
            if (result == PgOperationResult.Ok)
            {
                return migrationIds.Select(x => x[0].ToString()).ToList();
            }
            // 42P01 is PostgreSQL's undefined-table code: a database without migration history
            // yields an empty list instead of an error.
            if (result.PgInternalErrorCode == "42P01")
            {
                return new string[] { };
            }
            throw new Exception("Failed to get MigrationIds from database." + result.Message, result.GetException());
        }

        /// <summary>
        /// Gets list of table names that are managed by QRS
        /// </summary>
        /// <returns>list of table names</returns>
        private IList<string> DbGetEntityTables()
        {
            IList<string> tableNames;
            IList<object[]> tableDescription;
            PgOperationResult result = PgDatabase.ReadAllRows(GetQueryGetTables(), out tableDescription);
            if (result == PgOperationResult.Ok)
            {
                // The first column of each row is the table name; any other failure throws with
                // the driver message attached.
                tableNames = tableDescription.Select(x => x[0].ToString()).ToList();
            }
            else
            {
                throw new Exception("Failed to get Entity tables from database." + result.Message, result.GetException());
            }
            // Tables are visited alphabetically so the order among tables with no dependency on
            // each other is deterministic. For example, if A references B, AddOrderedTableName(A)
            // adds B then A, giving [B, A] before the reversal below.
            List<string> orderedTableNames = new List<string>();
            IDictionary<string, IList<PgDatabase.ForeignKeyConstraint>> foreignKeys = DbGetForeignKeys();
            foreach (string tableName in tableNames.OrderBy(x => x))
            {
                AddOrderedTableName(tableName, foreignKeys, orderedTableNames);
            }
            orderedTableNames.Reverse(); // tables without dependencies should be handled last
            return orderedTableNames;
        }

        /// <summary>
        /// Depth-first walk: every table referenced by tableName's foreign keys is added before
        /// tableName itself.
        /// </summary>
        private static void AddOrderedTableName(string tableName, IDictionary<string, IList<PgDatabase.ForeignKeyConstraint>> foreignKeys, ICollection<string> orderedTableNames)
        {
            // Tables already placed are skipped, so a table referenced from several places appears
            // only once.
            if (orderedTableNames.Contains(tableName))
            {
                return;
            }

            IList<PgDatabase.ForeignKeyConstraint> foreignKeyConstraints;
            // Tables without foreign keys have no dictionary entry and are added directly.
            if (foreignKeys.TryGetValue(tableName, out foreignKeyConstraints))
            {
                foreach (string foreignTableName in foreignKeyConstraints.Select(x => x.ForeignTableName))
                {
                    AddOrderedTableName(foreignTableName, foreignKeys, orderedTableNames);
                }
            }
            orderedTableNames.Add(tableName);
        }

        /// <summary>
        /// Gets all indexes for the table
        /// </summary>
        /// <param name="tableName">table name</param>
        /// <returns>list of indexes</returns>
        private IList<PgDatabase.DatabaseIndex> DbGetDatabaseIndexes(string tableName)
        {
            IList<object[]> indexData;
            PgOperationResult result = PgDatabase.ReadAllRows(GetQueryGetTableIndexes(tableName), out indexData);
            if (result != PgOperationResult.Ok)
            {
                throw new Exception("Failed to get indexes for table " + tableName, result.GetException());
            }

            IList<PgDatabase.DatabaseIndex> indexes = new List<PgDatabase.DatabaseIndex>();
            // Each row describes one column of one index: table name, index name, column name and
            // unique flag, in that column order.
            foreach (var reader in indexData)
            {
                string idxName = reader[1].ToString();
                // Rows for the same index name are merged, appending columns in row order so a
                // multi-column index yields one entry.
                var existingIndex = indexes.FirstOrDefault(idx => idx.Name == idxName);
                if (existingIndex == null)
                {
                    indexes.Add(new PgDatabase.DatabaseIndex()
                        {
                            Name = idxName,
                            TableName = reader[0].ToString(),
                            ColumnNames = new List<string>() { reader[2].ToString() },
                            Unique = (bool)reader[3]
                        });
                }
                else
                {
                    existingIndex.ColumnNames.Add(reader[2].ToString());
                }
            }
            return indexes;
        }

        /// <summary>
        /// Gets list of foreign keys with their constraint types
        /// </summary>
        /// <returns>foreign keys</returns>
        private IDictionary<string, IList<PgDatabase.ForeignKeyConstraint>> DbGetForeignKeys()
        {
            IList<object[]> foreignKeyDescriptions;

            // The foreign key catalog read is given int.MaxValue as its command timeout.
            var commandTimeout = int.MaxValue;

            PgOperationResult result = PgDatabase.ReadAllRows(GetQueryGetForeignKeys(), out foreignKeyDescriptions, "QSR", commandTimeout);
            if (result != PgOperationResult.Ok)
            {
                throw new Exception("Failed to get foreign key constrains from database", result.GetException());
            }
            IDictionary<string, IList<PgDatabase.ForeignKeyConstraint>> foreignKeys = new Dictionary<string, IList<PgDatabase.ForeignKeyConstraint>>();
            foreach (var reader in foreignKeyDescriptions)
            {
                // Constraints are grouped by the owning table (column 1); columns 0 to 5 map in
                // order to constraint name, table, column, foreign table, foreign column and
                // delete rule.
                string tableName = reader[1].ToString();
                IList<PgDatabase.ForeignKeyConstraint> tableForeignKeys;
                if (!foreignKeys.TryGetValue(tableName, out tableForeignKeys))
                {
                    tableForeignKeys = new List<PgDatabase.ForeignKeyConstraint>();
                    foreignKeys.Add(tableName, tableForeignKeys);
                }
                tableForeignKeys.Add(new PgDatabase.ForeignKeyConstraint(reader[0].ToString(), reader[1].ToString(), reader[2].ToString(),
                    reader[3].ToString(), reader[4].ToString(), reader[5].ToString()));
            }
            return foreignKeys;
        }

        /// <summary>
        /// Updates foreign keys on schema
        /// </summary>
        private void DbUpdateForeignKeys(List<PgDatabase.ForeignKeyConstraint> foreignKeysToChange)
        {
            var querySet = new PgDatabase.DatabaseQuerySet();
            // One update query is built per constraint and all are sent as one query set; any
            // failure throws with the driver exception attached.
            foreignKeysToChange.ForEach(fk => querySet.Add(GetQueryUpdateForeignKey(fk)));
            var result = PgDatabase.ExecuteNonQuery(querySet, "QSR");
            if (result != PgOperationResult.Ok)
            {
                throw new Exception("Failed to foreign keys", result.GetException());
            }
        }
    }
}
