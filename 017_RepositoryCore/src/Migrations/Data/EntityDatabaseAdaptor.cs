/*
 * Runs raw SQL queries against a database context that the supplied factory creates for each call.
 */
using System;
using System.Linq;
using Repository.Core.Repository.Database.Common;
using IDatabaseContext = Repository.Core.Repository.Database.Common.IDatabaseContext;

namespace Repository.Core.Migrations.Data
{
    internal class EntityDatabaseAdaptor : IEntityDatabaseAdaptor
    {
        private readonly Func<IDatabaseContext> _databaseContextProvider;

        public EntityDatabaseAdaptor(Func<IDatabaseContext> databaseContextProvider)
        {
            _databaseContextProvider = databaseContextProvider;
        }

        public object[] Query(Type resultType, string sql, params object[] parameters)
        {
            using (var context = _databaseContextProvider.Invoke())
            {
                // ToArray runs the lazily executed SqlQuery while the context is still open;
                // enumerating after disposal would fail.
                return context.Database.SqlQuery(resultType, sql, parameters).Cast<object>().ToArray();
            }
        }
    }
}
