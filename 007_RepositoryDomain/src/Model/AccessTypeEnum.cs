using System;
namespace Repository.Domain.Model
{
    public enum AccessTypeEnum
    {
        // WARNING
        // Enum values can not be changed without implications to backward compatibility
        // When the enum value is serialized and persisted in the database.
        // Thus, we do not define protect/reference-data any more

        //The parameter value __undefined__ is disallowed for writing: Assertion failure
        None = 0,
        /// <summary>
        /// Values are implicit, so inserting a member shifts the stored numbers of everything after
        /// it.
        /// </summary>
        UserAccessType,
        LoginAccessType,
        AnalyzerAccessType,
        ProfessionalAccessType,
        /// <summary>
        /// Implicitly 5; add new types only after this member.
        /// </summary>
        AnalyzerTimeAccessType,
        ReadWrite,
        ReserveAnalyzerTime,

        // Other spellings of the members above, same stored values.
        Undefined = None,
        Named = UserAccessType,
        User_access = UserAccessType,
        Analyzer = AnalyzerAccessType,
        analyzer = AnalyzerAccessType,
        login_pro = ProfessionalAccessType,
        analyzer_time = AnalyzerTimeAccessType,
        LicenseAnalyzerTimeAccess = AnalyzerTimeAccessType
    }
}
