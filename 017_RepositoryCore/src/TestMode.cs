namespace Repository.Core
{
    /// <summary>
    /// deprecated
    /// </summary>
    public enum TestMode
    {
        /// <summary>
        /// License test mode.
        /// </summary>
        License,
        /// <summary>
        /// ReportUsage test mode.
        /// </summary>
        DataCollection,
    }
}
