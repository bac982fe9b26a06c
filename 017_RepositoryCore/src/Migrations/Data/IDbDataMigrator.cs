/*
 * Declares the data migrator contract and the small types its overloads take. A migration runs
 * either inside one table, optionally filtered by a condition, or from a source table to a
 * destination table; every overload ends with a params array of IDataMigration column mappings.
 * The two-table overloads cover all 16 combinations of four optional parts, always in the order
 * excludeStandardColumns, IMigrationCondition, IReferenceMigration, IDefaultData, and each
 * combination has a twin adding an IExpandingDataMigration, giving 32. RunPreMigration and
 * RunPostMigration stand apart from Migrate.
 */
using System;
using System.Data.SqlClient;

namespace Repository.Core.Migrations.Data
{
    /// <summary>
    /// Defines migrations that should be performed on the data.
    /// </summary>
    public interface IDbDataMigrator
    {
        /// <summary>
        /// Defines how to migrate source table to destination table with specific data migrations grouped together,
        /// taking dataMigrations that are any among DefaultDataMigration, DataBoolMigration, DataDateTimeMigration, DataDateTimeOffsetMigration, DataDecimalMigration, DataFloatMigration, DataGuidMigration, DataIntMigration, DataShortMigration,
        /// DataLongMigration and DataStringMigration.
        /// </summary>
        void Migrate(string table, params IDataMigration[] migrations);

        /// <summary>
        /// Single-table form with a filter; the condition is the only optional part a single-table
        /// migration accepts.
        /// </summary>
        void Migrate(string table, IMigrationCondition condition,
            params IDataMigration[] migrations);

        /// <summary>
        /// Minimal two-table form; since migrations is params, a call with no mappings still
        /// compiles and passes an empty array.
        /// </summary>
        void Migrate(string sourceTable, string destinationTable, params IDataMigration[] migrations);

        /// <summary>
        /// Each overload taking an IExpandingDataMigration repeats the one before it and inserts
        /// the expanding migration right before the params array, which must stay last.
        /// </summary>
        void Migrate(string sourceTable, string destinationTable, IExpandingDataMigration expandingMigration,
            params IDataMigration[] migrations);

        /// <summary>
        /// excludeStandardColumns, when present, always comes right after the destination table
        /// name.
        /// </summary>
        void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns,
            IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        /// <summary>
        /// IDefaultData, when present, is always the last optional part before any expanding
        /// migration; it enumerates DefaultDataEntry values and offers Add(column, defaultValue).
        /// </summary>
        void Migrate(string sourceTable, string destinationTable, IDefaultData defaultData,
            params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, IDefaultData defaultData,
            IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IDefaultData defaultData,
            params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns, IDefaultData defaultData,
            IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        /// <summary>
        /// IMigrationCondition, when present, always comes before any reference or default data.
        /// </summary>
        void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition,
            params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition,
            IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns,
            IMigrationCondition condition, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns,
            IMigrationCondition condition, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition, IDefaultData defaultData,
            params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition,
            IDefaultData defaultData,
            IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns,
            IMigrationCondition condition, IDefaultData defaultData, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns,
            IMigrationCondition condition,
            IDefaultData defaultData, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        /// <summary>
        /// From here on the overloads repeat the earlier combinations with an IReferenceMigration
        /// added between the condition and the default data.
        /// </summary>
        void Migrate(string sourceTable, string destinationTable, IReferenceMigration reference,
            params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, IReferenceMigration reference,
            IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        void Migrate(
            string sourceTable, string destinationTable, bool excludeStandardColumns,
            IReferenceMigration reference, params IDataMigration[] migrations);

        void Migrate(
            string sourceTable, string destinationTable, bool excludeStandardColumns,
            IReferenceMigration reference,
            IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, IReferenceMigration reference, IDefaultData defaultData,
            params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, IReferenceMigration reference, IDefaultData defaultData,
            IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns,
            IReferenceMigration reference, IDefaultData defaultData, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, bool excludeStandardColumns,
            IReferenceMigration reference, IDefaultData defaultData,
            IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        /// <summary>
        /// Example: a filtered migration with a reference is called as Migrate(source, destination,
        /// condition, reference, mappings...).
        /// </summary>
        void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition,
            IReferenceMigration reference,
            params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition,
            IReferenceMigration reference, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        void Migrate(
            string sourceTable, string destinationTable, bool excludeStandardColumns,
            IMigrationCondition condition,
            IReferenceMigration reference, params IDataMigration[] migrations);

        void Migrate(
            string sourceTable, string destinationTable, bool excludeStandardColumns,
            IMigrationCondition condition,
            IReferenceMigration reference, IExpandingDataMigration expandingMigration, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition,
            IReferenceMigration reference,
            IDefaultData defaultData, params IDataMigration[] migrations);

        void Migrate(string sourceTable, string destinationTable, IMigrationCondition condition,
            IReferenceMigration reference, IDefaultData defaultData, IExpandingDataMigration expandingMigration,
            params IDataMigration[] migrations);

        void Migrate(
            string sourceTable, string destinationTable, bool excludeStandardColumns,
            IMigrationCondition condition,
            IReferenceMigration reference, IDefaultData defaultData, params IDataMigration[] migrations);

        /// <summary>
        /// The fullest overload; every other two-table overload equals this one with some optional
        /// parts left out.
        /// </summary>
        void Migrate(
            string sourceTable, string destinationTable, bool excludeStandardColumns,
            IMigrationCondition condition,
            IReferenceMigration reference, IDefaultData defaultData, IExpandingDataMigration expandingMigration,
            params IDataMigration[] migrations);

        /// <summary>
        /// Takes no arguments, so anything it acts on must come from the migrator's own state.
        /// </summary>
        void RunPreMigration();

        /// <summary>
        /// The caller supplies sqlExecute, an Action&lt;string&gt;, so the implementation can only
        /// hand it strings to run.
        /// </summary>
        void RunPostMigration(Action<string> sqlExecute);
    }

    /// <summary>
    /// Source is the zero value, so an unset ReferringTable reads as Source.
    /// </summary>
    public enum ReferringTable
    {
        Source,
        Destination
    }

    /// <summary>
    /// A single-column reference: ReferringColumn names the column and ReferringTable picks the
    /// source or destination side.
    /// </summary>
    public interface ISingleReference : IReference
    {
        string ReferringColumn { get; }
        ReferringTable ReferringTable { get; }
    }

    // ReSharper disable once InconsistentNaming
    interface IMultiReference : IReference
    {
        /// <summary>
        /// IMultiReference has no access modifier, so it is internal to its assembly, unlike
        /// ISingleReference; it pairs a MappingTable with source-side and destination-side
        /// referring columns.
        /// </summary>
        string MappingTable { get; }
        string SourceReferringColumn { get; }
        string DestinationReferringColumn { get; }
    }

    /// <summary>
    /// A filter built from one column, one operator and one value.
    /// </summary>
    public interface IMigrationCondition
    {
        string Column { get; }
        ConditionOperator Operator { get; }
        /// <summary>
        /// Value is typed object, so any boxed value fits; nothing in this type checks it against
        /// Column.
        /// </summary>
        object Value { get; }
    }

    /// <summary>
    /// Equals is the zero value, so an unset operator means Equals; the six members run 0 to 5.
    /// </summary>
    public enum ConditionOperator
    {
        Equals,
        NotEquals,
        GreaterThan,
        GreaterThanOrEquals,
        LessThan,
        LessThanOrEquals
    }
}
