using System;

namespace Repository.Core.Security.UserManagement
{
    /// <summary>
    /// The system operations in progress in a user context (ContextAction&lt;SystemOperations&gt;).
    /// </summary>
    [Flags]
    public enum SystemOperations
    {
        None = 0,
        LicenseMaintenance = 1,
        LicenseServiceSync = 2,
        AllotmentCreated = 4
    }
}
