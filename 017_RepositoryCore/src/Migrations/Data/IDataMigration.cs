using System;

namespace Repository.Core.Migrations.Data
{
    public interface IDataMigrationBase
    {
        /// <summary>
        /// Name of the source column
        /// </summary>
        string SourceColumn { get; }

        /// <summary>
        /// Name of the destination column
        /// </summary>
        string DestinationColumn { get; }

        /// <summary>
        /// Action performed to convert data from source column to destination column
        /// </summary>
        dynamic ValueAction { get; }

        /// <summary>
        /// Type of the source column
        /// </summary>
        Type SourceColumnType { get; }
    }

    /// <summary>
    /// Data migration definition which defines a source column which is mapped to destination column after action is performed on the source value from source column.
    /// </summary>
    public interface IDataMigration : IDataMigrationBase
    {
        /// <summary>
        /// Provides implementation details how to fetch data and refer data Id's.
        /// </summary>
        IDataProvider DataProvider { get; }
    }

    /// <summary>
    /// Non-generic view of a provider that lists its selectors and holds the untyped value action.
    /// </summary>
    public interface IDataProvider
    {
        IDataSelector[] DataSelectors { get; }

        dynamic ValueAction { get; }
    }

    /// <summary>
    /// Selects one value and converts it into the destination value.
    /// </summary>
    public interface IDataProvider<T, out TDestination> : IDataProvider<TDestination>
    {
        IDataSelector<T> DataSelector { get; }
        Func<T, TDestination> ValueAction { get; }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes")]
    public interface IDataProvider<T1, T2, out TDestination> : IDataProvider<TDestination>
    {
        IDataSelector<T1> DataSelector1 { get; }
        IDataSelector<T2> DataSelector2 { get; }
        Func<T1, T2, TDestination> ValueAction { get; }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes")]
    public interface IDataProvider<T1, T2, T3, out TDestination> : IDataProvider<TDestination>
    {
        IDataSelector<T1> DataSelector1 { get; }
        IDataSelector<T2> DataSelector2 { get; }
        IDataSelector<T3> DataSelector3 { get; }
        Func<T1, T2, T3, TDestination> ValueAction { get; }
    }

}
