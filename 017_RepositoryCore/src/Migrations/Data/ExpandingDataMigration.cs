/*
 * Describes a migration whose converter turns one source value into a sequence of destination
 * values, kept by DataMigrationBase with IEnumerable<TDestination> as its destination type. The
 * one-type-argument class is the shorthand for matching source and destination types.
 */
using System;
using System.Collections.Generic;

namespace Repository.Core.Migrations.Data
{
    internal class ExpandingDataMigration<T> : ExpandingDataMigration<T, T>
    {
        public ExpandingDataMigration(string column, Func<T, IEnumerable<T>> valueAction)
            : base(column, valueAction)
        {
        }

        public ExpandingDataMigration(string sourceColumn, string destinationColumn, Func<T, IEnumerable<T>> valueAction)
            : base(sourceColumn, destinationColumn, valueAction)
        {
        }
    }

    /// <summary>
    /// Unlike DataMigration it has no provider form; every constructor takes a converter.
    /// </summary>
    internal class ExpandingDataMigration<TSource, TDestination> :
        DataMigrationBase<TSource, IEnumerable<TDestination>>, IExpandingDataMigration
    {
        public ExpandingDataMigration(string column, Func<TSource, IEnumerable<TDestination>> valueAction)
            : base(column, valueAction)
        {
        }

        public ExpandingDataMigration(string sourceColumn, string destinationColumn, Func<TSource, IEnumerable<TDestination>> valueAction)
            : base(sourceColumn, destinationColumn, valueAction)
        {
        }
    }
}
