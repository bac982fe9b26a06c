/*
 * Initializes databases from their information objects, passed either as a sequence or as a params
 * array.
 */
using System.Collections.Generic;
using Repository.Core.Database.Information;

namespace Repository.Core.Database
{
    public interface IDatabaseInitializer
    {
        void InitializeDatabases(IEnumerable<IDatabaseInformation> databaseInformation);
        void InitializeDatabases(params IDatabaseInformation[] databaseInformation);
    }
}
