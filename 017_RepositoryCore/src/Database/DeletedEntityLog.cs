/*
 * Records deleted repository entities in a PostgreSQL side table, and reads, prunes and measures
 * that table through the query helpers it inherits. CreateTable ensures the table exists, and
 * InitializeLogging should run before Log so the type filter is in place. Log resolves each
 * entity's model type, drops types the filter excludes and takes scalar copies on the calling
 * thread. It then serializes and inserts those copies on a background task whose failures are only
 * written to the log. Contract resolvers are cached per model type and shared by those background
 * tasks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Serialization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.ContractResolvers;
using Repository.Core.Database.Information;
using Repository.Core.Database.QuerySupport;
using Repository.Core.Exceptions;
using Repository.Domain.Model;
using Repository.Domain.Model.Extensions;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Database
{
    internal class DeletedEntityLog : DeletedEntityLogQuerySupport, IDeletedEntityLog
    {
        internal const string DELETED_ENTITY_LOG_TABLE_NAME = "_deletedEntityLog";

        /// <summary>
        /// One resolver per resolved model type, reused by concurrent background tasks, which is
        /// why a thread-safe dictionary is needed.
        /// </summary>
        private readonly ConcurrentDictionary<Type, IContractResolver> _contractResolvers = new ConcurrentDictionary<Type, IContractResolver>();
        private readonly ITypeResolver _typeResolver;
        private readonly Func<IDeletedEntityLogFilter> _deletedEntityLogFilterProvider;
        
        private bool _loggingInitialized;
        /// <summary>
        /// Stays null until InitializeLogging runs, and while it is null every type passes the
        /// filter in Log.
        /// </summary>
        private IDeletedEntityLogFilter _deletedEntityLogFilter;

        public DeletedEntityLog(IQSLogManager logManager, IRepositoryDatabaseInformation databaseInformation, ITypeResolver typeResolver, Func<IDeletedEntityLogFilter> deletedEntityLogFilterProvider)
            : base(logManager, databaseInformation)
        {
            _typeResolver = typeResolver;
            _deletedEntityLogFilterProvider = deletedEntityLogFilterProvider;
            this._log = logManager.GetLogger(Facility.Repository, this.GetType());
        }

        public void CreateTable()
        {
            // Only PostgreSQL databases get the table; for other database types, or when the table
            // is already present, the method does nothing.
            if (DatabaseInformation.DatabaseType == DatabaseType.PostgreSql && !this.DeletedEntityLogTableExists())
            {
                var result = this.CreateDeletedEntityLogTable();
                switch (result.ErrorCode)
                {
                    case PgErrorCode.Ok:
                        _log.Info("DeletedEntityLog table was created successfully");
                        break;
                    // Another creator can add the table between the existence check and the create
                    // call, and that outcome is treated as success.
                    case PgErrorCode.Exists:
                        _log.Info($"The DeletedEntityLog table exists");
                        break;
                    // Connection and authorization failures get their own message, and any other
                    // non-OK code falls to the default case; both paths throw with the database
                    // message as the inner exception.
                    case PgErrorCode.ConnectionError:
                    case PgErrorCode.AuthorizationError:
                        _log.Error($"Error connecting to Garvovex Sense Database Service: {result.Message}");
                        throw new InvalidOperationException(
                            $"Error connecting to Garvovex Sense Database Service. " +
                            $"See Message for more info.",
                            new InvalidOperationException(result.Message));
                    default:
                        _log.Error($"Creation on the DeletedEntityLog table failed: {result.Message}");
                        throw new InvalidOperationException(
                            $"Creation on the DeletedEntityLog table failed: " +
                            $"See Message for more info.",
                            new InvalidOperationException(result.Message));
                }
            }
        }

        /// <summary>
        /// Returns once the copies are taken, so the caller never learns whether the inserts
        /// succeeded; insert errors surface only in the log.
        /// </summary>
        public void Log(IList<IPersistableObject> deletedEntities)
        {
            // Logging without initialization still proceeds, and with no filter every deleted
            // entity is recorded.
            if (!_loggingInitialized)
            {
                _log.Error("Logging in DeletedEntityLog has not been initialized, no filter will be applied");
            }

            // Entity cannot not be updated after Delete call, reference might be kept by others
            // To make it work with FilterableMemoryCacheProvider, there is a need to copy entities and make them scalar
            // Only nulling would be needed without FilterableMemoryCacheProvider (detachment in place in same context)
            var deletedEntitiesCopies = deletedEntities
                .Select(entity => new {Type = _typeResolver.GetType(entity.GetType()), Entity = entity})
                .Where(x => _deletedEntityLogFilter?.Include(x.Type) ?? true)
                .Select(x => new {x.Type, Entity = x.Entity.GetScalarCopy(x.Type, includeStandardProperties: true)})
                .ToList();

            // Postgres access in new task
            Task.Factory
                .StartNew(() =>
                {
                    var serializer = new JSONSerializer();
                    var errorCount = 0;

                    // ID, user and date come from the entity as it stood at deletion, so its
                    // modification user and date stand for the deleting user and time; the content
                    // is JSON serialized with the resolved model type and that type's cached
                    // resolver.
                    var deletedEntityInfos = deletedEntitiesCopies.Select(x =>
                            new DeletedEntityInfo
                            {
                                ObjectID = x.Entity.ID,
                                ObjectType = x.Type.Name,
                                DeletedByUser = x.Entity.ModifiedByUserName,
                                DeletedDate = x.Entity.ModifiedDate,
                                EntityContent = serializer.Serialize(x.Entity, x.Type, GetContractResolver(x.Type))
                            }
                        ).ToList();

                    // The returned list is read by position; a null entry means that insert raised
                    // no error.
                    var insertErrors = LogDeletedEntities(deletedEntityInfos);

                    for (var i = 0; i < insertErrors.Count; i++)
                    {
                        var insertError = insertErrors[i];
                        // Duplicate-key errors are skipped, so logging an entity that is already
                        // in the table is not reported as a failure.
                        if (insertError == null || insertError.Contains("duplicate key"))
                        {
                            continue;
                        }

                        errorCount++;
                        // A message identical to the one just before it is not written again, and
                        // errorCount restarts after each written message; for errors A, A, B only
                        // A and then B are logged.
                        if (i == 0 || insertError != insertErrors[i - 1])
                        {
                            _log.Error($"Failed to log deleted entities ({errorCount}). Error: {insertError}");
                            errorCount = 0;
                        }
                    }
                })
                //awaiting this task will throw an exception, this is just to stop it from propagating to the main thread.
                .IgnoreException();
        }

        private IContractResolver GetContractResolver(Type entityType)
        {
            // GetOrAdd may run the factory more than once under contention, but only one resolver
            // is kept per type.
            return _contractResolvers.GetOrAdd(entityType, type => new RepositoryDeletedEntityLogContractResolver(_typeResolver, type));
        }

        /// <summary>
        /// The defaults are passed unchanged to GetDeletedEntityLog, which decides how an empty
        /// user, date, take or id narrows the query.
        /// </summary>
        public List<DeletedEntityInfo> GetAll(string type, string deletedByUser = null, DateTime deletedFromDate = default, int skip = 0, int take = 0, Guid id = default)
        {
            var pgOperationResult = this.GetDeletedEntityLog(type, deletedByUser, deletedFromDate, skip,
                take, id, out IList<object[]> rows);

            // Compared by reference with the shared Ok instance, so success means the query
            // returned that exact object.
            if (pgOperationResult == PgOperationResult.Ok)
            {
                // Each row has a fixed column order: ID, type name, deleting user, deletion date,
                // serialized content.
                return rows.Select(row => new DeletedEntityInfo
                {
                    ObjectID = (Guid) row[0],
                    ObjectType = row[1].ToString(),
                    DeletedByUser = row[2].ToString(),
                    DeletedDate = (DateTime) row[3],
                    EntityContent = row[4].ToString()
                }).ToList();
            }
            // Any other result throws and carries the database exception, if the result holds one.
            throw new PersistenceFailedException(() => "Failed to retrieve rows from deleted entity log", pgOperationResult.InnerException);
        }

        public int Delete(DateTime end, int limit)
        {
            // Returns the count reported by the inherited date-based delete query.
            return this.DeleteByDateDeletedEntities(end, limit);
        }

        public int Delete(int limit)
        {
            // Returns the count reported by the inherited count-based delete query.
            return this.DeleteByNumberDeletedEntities(limit);
        }

        private bool DeletedEntityLogTableExists()
        {
            return this.ProcessResult("DeletedEntityLog table existance check",
                this.TableExists(DELETED_ENTITY_LOG_TABLE_NAME));
        }

        public bool TryGetSizeInMegaBytes(out long size)
        {
            return this.TryGetDeletedEntitiesSizeInMegaBytes(out size);
        }

        public bool TryGetCount(out long count)
        {
            return this.TryGetDeletedEntitiesLogCount(out count);
        }

        public void InitializeLogging()
        {
            // Repeated calls keep the first filter, so the provider is invoked at most once.
            if (_loggingInitialized)
            {
                return;
            }

            _loggingInitialized = true;
            _deletedEntityLogFilter = _deletedEntityLogFilterProvider();
        }
    }
}
