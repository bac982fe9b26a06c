/*
 * Describes a column-to-column data migration: DataMigration<TSource, TDestination> adds an
 * optional typed data provider to the column names and converter kept by DataMigrationBase, and
 * DataMigration<T> is the same-type shorthand whose constructors each forward to a matching one
 * there. No public constructor sets both a converter and a provider, and the provider forms leave
 * ValueAction null.
 */
using System;

namespace Repository.Core.Migrations.Data
{
    internal class DataMigration<T> : DataMigration<T, T>
    {
        /// <summary>
        /// The null is cast because a bare null would match the Func, IDataProvider and string
        /// second parameters alike and would not compile.
        /// </summary>
        public DataMigration(string column)
            : base(column, (Func<T, T>) null)
        {
        }

        public DataMigration(string column, Func<T, T> valueAction)
            : base(column, column, valueAction)
        {
        }

        public DataMigration(string column, IDataProvider<T> dataProvider)
            : base(column, column, dataProvider)
        {
        }

        public DataMigration(string sourceColumn, string destinationColumn)
            : base(sourceColumn, destinationColumn, (Func<T, T>) null)
        {
        }

        public DataMigration(string sourceColumn, string destinationColumn, Func<T, T> valueAction)
            : base(sourceColumn, destinationColumn, valueAction)
        {
        }

        /// <summary>
        /// Goes through the protected four-argument constructor with a null converter so that the
        /// provider gets stored.
        /// </summary>
        public DataMigration(string sourceColumn, string destinationColumn, IDataProvider<T> dataProvider)
            : base(sourceColumn, destinationColumn, (Func<T, T>) null, dataProvider)
        {
        }
    }

    internal class DataMigration<TSource, TDestination> : DataMigrationBase<TSource, TDestination>, IDataMigration
    {
        public DataMigration(string column)
            : base(column, (Func<TSource, TDestination>) null)
        {
        }

        public DataMigration(string column, Func<TSource, TDestination> valueAction)
            : base(column, valueAction)
        {
        }

        /// <summary>
        /// Provider form: ValueAction stays null and DataProvider is set instead.
        /// </summary>
        public DataMigration(string column, IDataProvider<TDestination> dataProvider)
            : base(column, (Func<TSource, TDestination>) null)
        {
            DataProvider = dataProvider;
        }
        
        public DataMigration(string sourceColumn, string destinationColumn)
            : base(sourceColumn, destinationColumn, (Func<TSource, TDestination>) null)
        {
        }

        public DataMigration(string sourceColumn, string destinationColumn, Func<TSource, TDestination> valueAction)
            : base(sourceColumn, destinationColumn, valueAction)
        {
        }

        public DataMigration(string sourceColumn, string destinationColumn, IDataProvider<TDestination> dataProvider)
            : base(sourceColumn, destinationColumn, (Func<TSource, TDestination>) null)
        {
            DataProvider = dataProvider;
        }

        protected DataMigration(string sourceColumn, string destinationColumn, Func<TSource, TDestination> valueAction, IDataProvider<TDestination> dataProvider)
            : base(sourceColumn, destinationColumn, valueAction)
        {
            DataProvider = dataProvider;
        }

        /// <summary>
        /// Lets code that holds only IDataMigration read the provider without knowing TDestination.
        /// </summary>
        IDataProvider IDataMigration.DataProvider => DataProvider;

        /// <summary>
        /// Null for converter-only migrations; get-only, so it is fixed once constructed.
        /// </summary>
        public IDataProvider<TDestination> DataProvider { get; }
    }
}
