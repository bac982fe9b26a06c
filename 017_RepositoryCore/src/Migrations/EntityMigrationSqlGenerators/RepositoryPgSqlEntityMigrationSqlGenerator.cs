using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Migrations.Model;
using Devart.Data.PostgreSql.Entity.Migrations;
using Garvovex.Sense.Logging;
using Repository.Core.Database;
using Repository.Core.Migrations.Support;

namespace Repository.Core.Migrations.EntityMigrationSqlGenerators
{
    public class RepositoryPgSqlEntityMigrationSqlGenerator : PgSqlEntityMigrationSqlGenerator
    {
        private IQSLog _logger;
        public RepositoryPgSqlEntityMigrationSqlGenerator()
        {
            
            // The logger stays null when MigrationIoc has not been set up, for example when
            // migrations run outside the service host.
            if (MigrationIoc.IsSetup)
            {
                MigrationIoc.Using((IQSLogManager logManager) =>
                {
                    _logger = logManager.GetLogger(Facility.Repository, typeof(MigrationMonitor));
                });

            }
        }

        /// <summary>
        /// Accepts a MigrationOperation and sets its Name property from the matching entry in its AnonymousArguments
        /// The HistoryOperation type does not natively support the .Name property in the PgSqlEntityMigrationSqlGenerator
        /// Additional mappings can be added here as they become required under the full "generic" type definition of T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="operation"></param>
        /// <returns></returns>
        private static T HandleOperationAnonymousArgs<T>(T operation) where T : MigrationOperation
        {            
            // An operation with no anonymous arguments is returned unchanged, even if its type has
            // no override entry.
            foreach (var pair in operation.AnonymousArguments)
            {
                // Any anonymous argument on an operation type missing from OperationNameOverrides
                // fails the migration.
                if (!OperationNameOverrides.ContainsKey(typeof(T)))
                {
                    throw new NotImplementedException("There is no override definition for this Migration Operation.");
                }
                // Only the argument whose key matches the override for T sets Name; a non-string
                // value sets Name to null.
                if (OperationNameOverrides[typeof(T)] == pair.Key)
                {
                    ((dynamic)operation).Name = pair.Value as string;
                }
            }

            // Returns the same instance, now mutated, so calls can be chained.
            return operation;
        }

        //add operation constraint name overrides for those HistoryOperations which inherit properties from the AnonymousArguments

        public static Dictionary<Type, string> OperationNameOverrides = 
            new Dictionary<Type, string>
            {
                {typeof(DropPrimaryKeyOperation), "repositoryPgPrimaryKeyName"} ,
                {typeof(DropForeignKeyOperation), "repositoryPgForeignKeyName"},
                {typeof(DropIndexOperation), "repositoryPgIndexName"}
            };
    }
}
