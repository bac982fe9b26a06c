/*
 * Background refresher that runs the shared license refresh only when the current Input-level
 * license is a LEF license.
 */
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Licensing
{
    public class LefRefresher : LicenseRefresherBase
    {
        public LefRefresher(IQSLogManager logManager, IWorkScope workScope, ILogMaster logMaster, ISystemInformation systemInformation)
            : base(logManager, workScope, logMaster, systemInformation, "Lef Refresher") { }

        /// <summary>
        /// The is var pattern always matches and only names the result; a null license makes
        /// license?.IsLefLicense null, which is not equal to true, so the condition is false.
        /// </summary>
        protected override Func<ILicenseVault, IUserContext, bool> RunCondition { get; } = (licenseVault, userContext) =>
            licenseVault.GetCurrentLicense(LicenseProductLevel.Input, userContext) is var license &&
            license?.IsLefLicense == true;
    }
}
