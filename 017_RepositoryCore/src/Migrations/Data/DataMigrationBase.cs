/*
 * Holds the fixed parts of every data migration: source and destination column names, an optional
 * TSource-to-TDestination converter, and the source CLR type.
 */
using System;

namespace Repository.Core.Migrations.Data
{
    internal abstract class DataMigrationBase<TSource, TDestination> : IDataMigrationBase
    {
        /// <summary>
        /// One-column form: column "Name" sets both SourceColumn and DestinationColumn to "Name".
        /// </summary>
        protected DataMigrationBase(string column, Func<TSource, TDestination> valueAction = null)
            : this(column, column, valueAction)
        {
        }

        protected DataMigrationBase(string sourceColumn, string destinationColumn, Func<TSource, TDestination> valueAction = null)
        {
            SourceColumn = sourceColumn;
            DestinationColumn = destinationColumn;
            ValueAction = valueAction;
        }

        public string SourceColumn { get; }

        public string DestinationColumn { get; }

        /// <summary>
        /// Typed as object so non-generic callers can carry the converter.
        /// </summary>
        object IDataMigrationBase.ValueAction => ValueAction;

        public Func<TSource, TDestination> ValueAction { get; }
        
        public Type SourceColumnType => typeof(TSource);
    }
}
