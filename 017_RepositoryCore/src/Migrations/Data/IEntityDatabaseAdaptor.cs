/*
 * Declares an internal query running SQL with parameters and returning untyped results for a given
 * Type.
 */
using System;
using System.Data.SqlClient;

namespace Repository.Core.Migrations.Data
{
    // ReSharper disable once InconsistentNaming
    interface IEntityDatabaseAdaptor
    {
        object[] Query(Type resultType, string sql, params object[] parameters);
    }
}
