using System.Collections.Generic;
using System.Data.SqlClient;

namespace Repository.Core.Migrations.Data
{
#if false // the other version of DefaultDataEntry: the class in DefaultData.cs is the one used
    /// <summary>
    /// Valid data entries thay cin be used in data migration.
    /// </summary>
    public enum DefaultDataEntry
    {
        /// <summary>
        /// Placeholder for the current UTC time when the data is migrated.
        /// </summary>
        CurrentDateTimeUtc,
        /// <summary>
        /// Placeholder for a newly created unique identifier.
        /// </summary>
        NewUniqueIdentifier
    }
#endif

    /// <summary>
    /// Default values for destination columns that have no source.
    /// </summary>
    public interface IDefaultData : IEnumerable<DefaultDataEntry>
    {
        void Add(string column, object defaultValue);
    }

    /// <summary>
    /// Versions of the standard column set; choose the one that matches the schema being migrated.
    /// </summary>
    public enum StandardColumnVersion
    {
        v20140826_InitialSchema,
        /// <summary>
        /// From this version the deleted and sync date columns are no longer present.
        /// </summary>
        v20170621_DeletedAndSyncDateRemoved
    }
}
