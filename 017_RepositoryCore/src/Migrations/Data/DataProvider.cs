/*
 * Pairs one, two or three typed column selectors with a function that combines their values into
 * one TDestination value. Through IDataProvider, each class exposes its selectors as an array in
 * the function's parameter order and the function as an object, so the non-generic interface
 * carries both without the type arguments.
 */
using System;

namespace Repository.Core.Migrations.Data
{
    internal class DataProvider<T, TDestination> : IDataProvider<T, TDestination>
    {
        public DataProvider(IDataSelector<T> dataSelector, Func<T, TDestination> valueAction)
        {
            DataSelector = dataSelector;
            ValueAction = valueAction;
        }

        public IDataSelector<T> DataSelector { get; }

        /// <summary>
        /// A new array is built on each read, so changing its element does not touch the stored
        /// selector.
        /// </summary>
        IDataSelector[] IDataProvider.DataSelectors => new IDataSelector[] {DataSelector};
        
        public Func<T, TDestination> ValueAction { get; }

        /// <summary>
        /// Typed as object because IDataProvider has no type parameters to name the delegate.
        /// </summary>
        object IDataProvider.ValueAction => ValueAction;
    }

    internal class DataProvider<T1, T2, TDestination> : IDataProvider<T1, T2, TDestination>
    {
        public DataProvider(IDataSelector<T1> dataSelector1, IDataSelector<T2> dataSelector2, Func<T1, T2, TDestination> valueAction)
        {
            DataSelector1 = dataSelector1;
            DataSelector2 = dataSelector2;
            ValueAction = valueAction;
        }

        public IDataSelector<T1> DataSelector1 { get; }

        public IDataSelector<T2> DataSelector2 { get; }

        /// <summary>
        /// Index 0 holds DataSelector1, matching T1, the function's first argument; index 1 matches
        /// T2.
        /// </summary>
        IDataSelector[] IDataProvider.DataSelectors => new IDataSelector[] { DataSelector1, DataSelector2 };

        public Func<T1, T2, TDestination> ValueAction { get; }

        object IDataProvider.ValueAction => ValueAction;
    }

    internal class DataProvider<T1, T2, T3, TDestination> : IDataProvider<T1, T2, T3, TDestination>
    {
        public DataProvider(IDataSelector<T1> dataSelector1, IDataSelector<T2> dataSelector2, IDataSelector<T3> dataSelector3, Func<T1, T2, T3, TDestination> valueAction)
        {
            DataSelector1 = dataSelector1;
            DataSelector2 = dataSelector2;
            DataSelector3 = dataSelector3;
            ValueAction = valueAction;
        }

        public IDataSelector<T1> DataSelector1 { get; }

        public IDataSelector<T2> DataSelector2 { get; }

        public IDataSelector<T3> DataSelector3 { get; }

        /// <summary>
        /// Three elements in the order T1, T2, T3, matching ValueAction's parameters.
        /// </summary>
        IDataSelector[] IDataProvider.DataSelectors => new IDataSelector[] { DataSelector1, DataSelector2, DataSelector3 };

        public Func<T1, T2, T3, TDestination> ValueAction { get; }

        object IDataProvider.ValueAction => ValueAction;
    }
}
