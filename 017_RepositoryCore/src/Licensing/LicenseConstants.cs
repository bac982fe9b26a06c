/*
 * Shared licensing constants: four prebuilt access-denied results, plus the string values used for
 * expiry reasons, allotment names, usage classes, an access type and default license validity.
 */
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
    public static class LicenseConstants
    {
        /// <summary>
        /// The four results differ only in their result code. Each one denies access, reports Named
        /// as its access type and carries the zero duration declared below. Each field holds a
        /// single shared instance.
        /// </summary>
        public static AccessTypeResult NoAvailableAccessType = new AccessTypeResult() {
            AccessGranted = false,
            AccessType = AccessTypeEnum.Named,
            AccessTypeResultCode = AccessTypeResultCodeEnum.NoLicense,
            Duration = AccessTypeResultNoDuration
        };
        public static AccessTypeResult LicenseNotAvailable = new AccessTypeResult() {
            AccessGranted = false,
            AccessType = AccessTypeEnum.Named,
            AccessTypeResultCode = AccessTypeResultCodeEnum.InUse,
            Duration = AccessTypeResultNoDuration
        };
        public static AccessTypeResult MaxParallelSessionsExceeded = new AccessTypeResult() {
            AccessGranted = false,
            AccessType = AccessTypeEnum.Named,
            AccessTypeResultCode = AccessTypeResultCodeEnum.MaxSessions,
            Duration = AccessTypeResultNoDuration
        };
        public static AccessTypeResult ExcessAssignment = new AccessTypeResult() {
            AccessGranted = false,
            AccessType = AccessTypeEnum.Named,
            AccessTypeResultCode = AccessTypeResultCodeEnum.ExcessAssignment,
            Duration = AccessTypeResultNoDuration
        };

        public const string ExpiredReasonTimeLimit = @"TIMELIMIT";
        /// <summary>
        /// An ISO 8601 duration of zero minutes. Because it is a const, the field initializers
        /// above can use it even though it is declared after them.
        /// </summary>
        public const string AccessTypeResultNoDuration = @"PT0M";
        public const string AllotmentNameProfessional = @"professional";
        /// <summary>
        /// Holds the same text as AccessTypeAnalyzer, but the two are kept as separate constants.
        /// </summary>
        public const string AllotmentNameAnalyzer = @"analyzer";
        public const string AllotmentNameAnalyzerTime = @"analyzer_time";
        public const string UsageClassTime = @"time";
        public const string UsageClassAssigned = @"assigned";
        public const string AccessTypeAnalyzer = @"analyzer";
        /// <summary>
        /// The default validity time and start date are kept as text, not as parsed date values.
        /// </summary>
        public const string LicenseValidityDefaultTime = @"12:00:00 AM";
        public const string LicenseValidityDefaultStartDate = @"0001-01-01";
    }
}
