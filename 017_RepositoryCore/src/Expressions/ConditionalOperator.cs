namespace Repository.Core.Expressions
{
    /// <summary>
    /// Joins comparisons in filter expressions.
    /// </summary>
    public enum ConditionalOperator
    {
        /// <summary>
        /// Logical And.
        /// </summary>
        And,

        /// <summary>
        /// Logical Or.
        /// </summary>
        Or
    }
}
