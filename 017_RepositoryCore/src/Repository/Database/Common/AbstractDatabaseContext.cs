/*
 * Base Entity Framework context for the repository's PostgreSQL database. The static constructor
 * registers a migrating initializer. The first instance constructed then checks model
 * compatibility once per process and migrates if needed. SaveChanges extends the normal save with
 * queued Entity Framework Extended query sets, which run as raw commands in the same transaction,
 * so tracked changes and batched statements commit or roll back together. ProcessEntityQuerySet,
 * GetParameterValuesFromItems, TryProcessBindingValues and ExecuteDbCommand turn each queued set
 * into rows of parameter values and run one command per row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Devart.Data.PostgreSql.Entity.Configuration;
using EntityFramework;
using EntityFramework.Batch;
using EntityFramework.Extensions;
using EntityFramework.Mapping;
using Garvovex.RulesEngine;
using Repository.Core.Database;
using Repository.Core.Migrations.Support;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Database.Common
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Implemented by DbContext")]
    public abstract class AbstractDatabaseContext : DbContext, IDatabaseContext
    {
        /// <summary>
        /// Guards the one-time migration check made by the first constructed context.
        /// </summary>
        private static readonly object _databaseInitializationLock;
        private static readonly string _connectionString;

        /// <summary>
        /// Shared by all instances and set inside the lock before the scaffolding check and
        /// migration run, so later constructors return early even if that first attempt threw.
        /// </summary>
        private static bool _databaseIsInitialized;
        public QueryParameter QueryParameter { get; set; }

        /// <summary>
        /// Runs once before the first instance: registers the migrating initializer, asks the
        /// PostgreSQL provider to truncate long default names, and reads the "QSR" connection
        /// string, leaving it null when no such entry exists.
        /// </summary>
        static AbstractDatabaseContext()
        {
            _databaseInitializationLock = new object();

            System.Data.Entity.Database.SetInitializer(new MigrateRepositoryDatabaseToLatestVersion());

            PgSqlEntityProviderConfig.Instance.CodeFirstOptions.TruncateLongDefaultNames = true;

            _connectionString = ConfigurationManager.ConnectionStrings["QSR"]?.ConnectionString;
        }

        /// <summary>
        /// Query sets queued to run after base.SaveChanges inside the same transaction.
        /// </summary>
        public List<EntityQuerySet> BatchExecutionQuerySets { get; set; } = new List<EntityQuerySet>();

        // Add the inheritable Reliability attribute to the protected constructor.
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        protected AbstractDatabaseContext()
            : base(_connectionString != null ? PgDatabase.CreateConnection(_connectionString) : null, true)
        {
            Configuration.AutoDetectChangesEnabled = false;
            Configuration.ValidateOnSaveEnabled = false;

            // Registers the PostgreSQL batch runner on every construction, before the early
            // return, so it is done even when migration is skipped.
            Locator.Current.Register<IBatchRunner>(() => new PgSqlBatchRunner());

            // Fast path without the lock; the flag is checked again inside the lock so only one
            // thread runs the migration block.
            if (_databaseIsInitialized) return;

            lock (_databaseInitializationLock)
            {
                if (_databaseIsInitialized)
                    return;

                _databaseIsInitialized = true;

                // Refuses to start when called from the migration scaffolding tool.
                ThrowIfScaffoldingMigration();

                // Migration runs only when the database is not compatible with the model, or when
                // compatibility cannot be determined.
                if (ShouldMigrate())
                {
                    //This is an optimization to allow the creation of child processes while migration is running.
                    //Post migration we begin allowing child processes.
                    MigrationMonitor.MigrationTriggered();

                    MigrationUtility.PreMigration();
                    //Trigger initialize to migrate database if needed
                    Database.Initialize(force: false);
                }

                // Runs after the check whether or not a migration took place.
                MigrationUtility.PostMigration();
            }
        }

        /// <summary>
        /// Walks the current call stack and throws if any frame belongs to a type named
        /// ScaffoldRunner.
        /// </summary>
        private static void ThrowIfScaffoldingMigration()
        {
            StackFrame[] stackFrames = new StackTrace().GetFrames();
            if (stackFrames != null &&
                stackFrames.Any(stackFrame => stackFrame.GetMethod()?.DeclaringType?.Name == "ScaffoldRunner"))
                throw new Exception("Add-Migration should not be run towards the Repository. See https://git.example/projects/schemas/repos/backend-schemas for details.");
        }

        /// <summary>
        /// Any exception from the compatibility check, such as missing model metadata when
        /// throwIfNoMetadata is true, is treated as needing migration.
        /// </summary>
        private bool ShouldMigrate()
        {
            try
            {
                return !Database.CompatibleWithModel(throwIfNoMetadata: true);
            }
            catch
            {
                return true;
            }
        }

        public IDbSet<T> GetDbSet<T>()
            where T : class, IPersistableObject
        {
            return Set<T>();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "The SQL queries are generated by EntityFrameWork.Extended")]
        public override int SaveChanges()
        {
            // One transaction covers the tracked changes and every queued query set; the return
            // value adds up the rows affected by both.
            using (var transaction = Database.BeginTransaction())
            {
                try
                {
                    var rowsAffected = base.SaveChanges();
                    foreach (EntityQuerySet entityQuerySet in BatchExecutionQuerySets)
                        rowsAffected += ProcessEntityQuerySet(entityQuerySet);

                    transaction.Commit();
                    // Cleared only after commit, so after a failure the queued sets remain in the
                    // list.
                    BatchExecutionQuerySets.Clear();
                    return rowsAffected;
                }
                catch (DbEntityValidationException e)
                {
                    // Flattens the validation errors into one message listing each failing entity
                    // type and its property errors, then rethrows after rollback.
                    var sb = new StringBuilder();
                    foreach (DbEntityValidationResult result in e.EntityValidationErrors)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0} failed validation\n", result.Entry.Entity.GetType());
                        foreach (DbValidationError error in result.ValidationErrors)
                        {
                            sb.AppendFormat(CultureInfo.InvariantCulture, "- {0} : {1}", error.PropertyName, error.ErrorMessage);
                            sb.AppendLine();
                        }
                    }
                    transaction.Rollback();
                    throw new DbEntityValidationException("Entity Validation Failed - errors follow:\n" + sb, e);
                }
                catch (Exception ex)
                {
                    // Any other failure, including a failed batched command, is rolled back and
                    // wrapped in PersistenceFailedException.
                    transaction.Rollback();
                    throw new global::Repository.Core.Exceptions.PersistenceFailedException(() => "Failed to save data into database", ex);
                }
            }
        }

        /// <summary>
        /// Runs the base table query first, then each relation query. If the query set already
        /// holds bound values, those are used as a single row. Otherwise one row is read from each
        /// source item through the parameters' properties.
        /// </summary>
        private int ProcessEntityQuerySet(EntityQuerySet entityQuerySet)
        {
            int rowsAffected = 0;

            Query baseTableQuery = entityQuerySet.QuerySet.BaseTableQuery;
            if (entityQuerySet.QuerySet.ParameterValuesBinded)
                rowsAffected += ExecuteDbCommand(baseTableQuery, baseTableQuery.Parameters.Select(p => p.Value).ToArray());
            else
            {
                List<object[]> baseTableQueryParameterValues = GetParameterValuesFromItems(baseTableQuery.Parameters.Select(p => p.Property), entityQuerySet.SourceItemPairs, false, null, default(QueryHandleRelationShipType));
                rowsAffected += ExecuteDbCommand(baseTableQuery, baseTableQueryParameterValues);
            }

            foreach (RelationQuerySet relationQuerySet in entityQuerySet.QuerySet.RelationQuerySets)
            {
                if (entityQuerySet.QuerySet.ParameterValuesBinded)
                {
                    foreach (Query relationQuery in relationQuerySet.RelationQueries.Values)
                        rowsAffected += ExecuteDbCommand(relationQuery, relationQuery.Parameters.Select(p => p.Value).ToArray());
                }
                else
                {
                    // Skipping navigation-properties, as they do not populate columns in database
                    if (Attribute.IsDefined(relationQuerySet.Property, typeof(NavigationalAttribute)))
                        continue;

                    foreach (var relationShipQuery in relationQuerySet.RelationQueries)
                    {
                        // The dictionary key is the relationship handling type, which
                        // GetParameterValuesFromItems uses to decide which items contribute a row.
                        List<object[]> relationQueryParameterValues = GetParameterValuesFromItems(relationShipQuery.Value.Parameters.Select(p => p.Property), entityQuerySet.SourceItemPairs, true, relationQuerySet.Property, relationShipQuery.Key);
                        rowsAffected += ExecuteDbCommand(relationShipQuery.Value, relationQueryParameterValues);
                    }
                }
            }
            return rowsAffected;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "The SQL queries are generated by EntityFrameWork.Extended")]
        private DbCommand GetDbCommand(Query query)
        {
            //The CommandText returned by EFE is genereated for MsSql. Still Postgresql supports the following syntax. This approach has to be revised if the Repository is unlocked from MsSql.
            //Example CommandText: UPDATE [dbo].[Users] SET [Disabled]=@1 WHERE [Id]=@0
            DbCommand command = Database.Connection.CreateCommand();
            command.CommandText = query.CommandText;

            //Create placeholders for the query parameters
            for (int i = 0; i < query.Parameters.Count; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = query.Parameters[i].Name;
                command.Parameters.Add(parameter);
            }

            return command;
        }

        /// <summary>
        /// Wraps a single row of values so bound query sets share the multi-row path.
        /// </summary>
        private int ExecuteDbCommand(Query query, object[] values)
        {
            return ExecuteDbCommand(query, new List<object[]> { values });
        }

        /// <summary>
        /// An empty list runs nothing and returns 0. Otherwise one command is built and executed
        /// again for each row, adding up affected rows. A failing row stops the loop, and the
        /// rethrown exception carries the command text; earlier rows are undone only by the
        /// caller's transaction rollback.
        /// </summary>
        private int ExecuteDbCommand(Query query, List<object[]> valuesList)
        {
            int rowsAffected = 0;
            if (valuesList.Any())
            {
                //Create query command. The command is reused for all value arrays as they are of identical format.
                DbCommand command = GetDbCommand(query);

                foreach (object[] values in valuesList)
                {
                    // Rows from GetParameterValuesFromItems are already converted, and a second
                    // pass leaves IDs, joined ID strings and plain values unchanged; bound values
                    // are converted here for the first time.
                    TryProcessBindingValues(values, out object[] outputValues);

                    for (int i = 0; i < values.Length; i++)
                        command.Parameters[i].Value = outputValues[i];

                    try
                    {
                        rowsAffected += command.ExecuteNonQuery();
                    }
                    catch (Exception exception)
                    {
                        throw new Exception("Failed to execute query in database: " + command.CommandText, exception);
                    }
                }
            }
            return rowsAffected;
        }

        /// <summary>
        /// Builds one row of values for each source item. Plain queries take every item. For
        /// relationship queries the item's collection property decides. Handling types ordered
        /// before Delete skip items whose collection is null or empty. Delete keeps only items
        /// whose current collection is null or empty but whose persisted copy still has entries.
        /// Later types take every item.
        /// </summary>
        private List<object[]> GetParameterValuesFromItems(IEnumerable<PropertyInfo> properties, IEnumerable<PersistableObjectPair> sourceItemPairs, bool relationShipQuery, PropertyInfo property, QueryHandleRelationShipType relationShipType)
        {
            List<object[]> allParameterValues = new List<object[]>();

            foreach (PersistableObjectPair itemPair in sourceItemPairs)
            {
                if (relationShipQuery)
                {
                    var relationShipValue = (IList)property.GetValue(itemPair.Item);
                    if (relationShipType < QueryHandleRelationShipType.Delete && (relationShipValue == null || relationShipValue.Count == 0))
                        continue;

                    if (relationShipType == QueryHandleRelationShipType.Delete)
                    {
                        if (relationShipValue != null && relationShipValue.Count > 0)
                            continue;

                        IList persistedRelationShipValue = null;
                        if (itemPair.PersistedItem != null)
                            persistedRelationShipValue = (IList)property.GetValue(itemPair.PersistedItem);

                        if (persistedRelationShipValue == null || persistedRelationShipValue.Count == 0)
                            continue;
                    }
                }

                // TryProcessBindingValues returns true in every case, so each item that passes the
                // filters adds a row.
                if (TryProcessBindingValues(properties.Select(p => p.GetValue(itemPair.Item)).ToArray(), out object[] parameterValues))
                    allParameterValues.Add(parameterValues);
            }

            return allParameterValues;
        }

        /// <summary>
        /// Converts values for binding. A repository object becomes its ID. A generic list of
        /// repository objects becomes a comma-separated string of IDs: an empty list becomes an
        /// empty string, and items that are not repository objects are skipped. Anything else,
        /// including null, passes through. Example: a list of two objects with IDs A and B becomes
        /// "A,B".
        /// </summary>
        private bool TryProcessBindingValues(object[] values, out object[] output)
        {
            output = new object[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] is IRepositoryObject repositoryObject)
                {
                    output[i] = repositoryObject.ID;
                }
                else if (values[i] is IList && typeof(IRepositoryObject).IsAssignableFrom(values[i].GetType().GetGenericArguments().FirstOrDefault()))
                {
                    IList list = values[i] as IList;
                    if (list.Count == 0)
                    {
                        output[i] = String.Empty;
                        continue;
                    }

                    List<string> ids = new List<string>(list.Count);
                    foreach (object item in list)
                    {
                        if (item is IRepositoryObject irId)
                        {
                            ids.Add(irId.ID.ToString());
                        }
                    }
                    output[i] = string.Join(",", ids);
                }
                else
                {
                    output[i] = values[i];
                }                
            }
            return true;
        }

        /// <summary>
        /// Explicit implementations expose the DbContext's Database and Entry through
        /// IDatabaseContext.
        /// </summary>
        System.Data.Entity.Database IDatabaseContext.Database => Database;

        DbEntityEntry<T> IDatabaseContext.Entry<T>(T item) => Entry(item);
    }
}
