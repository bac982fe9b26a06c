using System;

namespace Repository.Domain.Model
{
    public enum AccessTypeResultCodeEnum
    {
        // WARNING
        // Enum values can not be changed without implications to backward compatibility
        // When the enum value is serialized and persisted in the database.
        // Thus, we do not define protect/reference-data any more

        Ok = 0,
        /// <summary>
        /// Values are implicit from Ok = 0, so append new codes at the end.
        /// </summary>
        UnknownUser,
        LicenseNotAvailable,
        NoAvailableAccessType,
        NoAvailableAccessTypePendingUserSync,
        MaxParallelSessionsExceeded,
        /// <summary>
        /// Implicitly 6.
        /// </summary>
        ExcessAssignment,
        UseAnalyzerAccess,
        RenewAccess,
        OperationAborted,
        OperationInProgress,
        NoAnonymousUsersAllowed,

        // Other spellings of the members above, same values.
        None = Ok,
        Success = Ok,
        Granted = Ok,
        AccessGranted = Ok,
        InUse = LicenseNotAvailable,
        NoLicense = NoAvailableAccessType,
        NoAvailableAccess = NoAvailableAccessType,
        WaitForUserSync = NoAvailableAccessTypePendingUserSync,
        MaxSessions = MaxParallelSessionsExceeded,
    }
}
