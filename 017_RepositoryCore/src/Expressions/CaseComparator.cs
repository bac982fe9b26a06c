namespace Repository.Core.Expressions
{
    /// <summary>
    /// Represents a comparator which is to be used for case.
    /// </summary>
#pragma warning disable CA1717 // Only FlagsAttribute enums should have plural names
    public enum CaseComparator
#pragma warning restore CA1717 // Only FlagsAttribute enums should have plural names
    {
        /// <summary>
        /// In lower case.
        /// </summary>
        Lower,

        /// <summary>
        /// In upper case.
        /// </summary>
        Upper
    }
}
