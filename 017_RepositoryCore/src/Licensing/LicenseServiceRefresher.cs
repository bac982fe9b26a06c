/*
 * Background refresher that runs the shared license refresh only when a current Input-level
 * license exists and is not a LEF license.
 */
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Licensing
{
    public class LicenseServiceRefresher : LicenseRefresherBase
    {
        public LicenseServiceRefresher(IQSLogManager logManager, IWorkScope workScope, ILogMaster logMaster, ISystemInformation systemInformation)
            : base(logManager, workScope, logMaster, systemInformation, "License Service Refresher") { }

        /// <summary>
        /// A null license makes license?.IsLefLicense null, which is not equal to false. So when
        /// there is no license, neither this refresher nor the LEF refresher refreshes.
        /// </summary>
        protected override Func<ILicenseVault, IUserContext, bool> RunCondition { get; } = (licenseVault, userContext) =>
            licenseVault.GetCurrentLicense(LicenseProductLevel.Input, userContext) is var license &&
            license?.IsLefLicense == false;
    }
}
