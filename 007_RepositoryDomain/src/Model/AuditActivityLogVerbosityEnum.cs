namespace Repository.Domain.Model
{
    /// <summary>
    /// Enumeration of the levels of verbosity for audit activity logging. (audit_verbosity)
    /// </summary>
    public enum AuditActivityLogVerbosityEnum
    {
        /// <summary>
        /// Values rise with verbosity, so comparing levels numerically is meaningful.
        /// </summary>
        Off = 0,
        Fatal = 1,
        Error = 2,
        Warning = 3,
        Basic = 4,
        Extended = 5,
        Debug = Extended
    }
}
