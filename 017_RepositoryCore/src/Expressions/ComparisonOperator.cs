namespace Repository.Core.Expressions
{
    /// <summary>
    /// Represents a separator on the form "foo=bar". Additional values are possible, the bellow are the necessary ones.
    /// </summary>
    public enum ComparisonOperator
    {
        /// <summary>
        /// Lika med.
        /// </summary>
        Eq,

        /// <summary>
        /// Ej lika med.
        /// </summary>
        Ne,

        /// <summary>
        /// Större än.
        /// </summary>
        Gt,

        /// <summary>
        /// Större än eller lika med.
        /// </summary>
        Ge,

        /// <summary>
        /// Mindre än.
        /// </summary>
        Lt,

        /// <summary>
        /// Mindre än eller lika med.
        /// </summary>
        Le,

        /// <summary>
        /// Starts with.
        /// </summary>
        Sw,

        /// <summary>
        /// Ends with.
        /// </summary>
        Ew,

        /// <summary>
        /// Substring of.
        /// </summary>
        So
    }
}
