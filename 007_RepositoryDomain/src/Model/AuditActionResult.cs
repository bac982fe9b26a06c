namespace Repository.Domain.Model
{
    /// <summary>
    /// Enumeration of the results of an audited action.
    /// </summary>
    public enum AuditActionResult
    {
        /// <summary>
        /// Lower-case names are kept as they are, since they may appear as text in output.
        /// </summary>
        access = 0,
        disabled,
        broken,
        Allow,
        DefaultDeny,
        ExplicitDeny
    }
}
