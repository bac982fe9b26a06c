/*
 * Keeps one stored analyzer-time access type in step with the analyzer time a license grants. The
 * method skips licenses that lack analyzer time or its unit, and licenses that are expired,
 * blacklisted or invalid. Otherwise, with raised privileges, it works out a unit count. It then
 * creates the record if the repository has none, or updates it when the stored count differs. Any
 * failure inside is logged and not thrown.
 */
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Licensing
{
    public class AnalyzerTimeAccessTypeUtil : IAnalyzerTimeAccessTypeUtil
    {
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IPrivileges _privileges;
        private readonly IUserContext _userContext;
        private readonly ILicenseLogger _licenseLogger;

        public AnalyzerTimeAccessTypeUtil(IRepositoryFactoryFacade repositoryFactory, IPrivileges privileges, IUserContext userContext, ILicenseLogger licenseLogger)
        {
            _repositoryFactory = repositoryFactory;
            _privileges = privileges;
            _userContext = userContext;
            _licenseLogger = licenseLogger;
        }

        public void AddOrUpdateAnalyzerTimeAccessType(ILicenseContainer license)
        {
            if (!license.HasAnalyzerTime || !license.HasAnalyzerTimeUnit || 
                license.LicenseEntity.IsExpired || license.LicenseEntity.IsBlacklisted || license.LicenseEntity.IsInvalid)
            {
                return;
            }
            
            // The raised privileges last only for this using block, so the repository reads and
            // writes below run under them and the scope is disposed on exit, even on exception.
            using (_privileges.ElevatePrivileges()) {
                var analyzerTimeRepository = _repositoryFactory.GetModelRepository<LicenseAnalyzerTimeAccessType>();

                try {
                    var analyzerTime = license.AnalyzerTime;
                    var analyzerTimeUnit = license.AnalyzerTimeUnit;
                    // Rounds up, so a partial unit counts as a whole one: AnalyzerTime 100 with
                    // AnalyzerTimeUnit 6 gives 16.67, which is stored as 17.
                    var analyzerMinutes = (int) Math.Ceiling(analyzerTime / analyzerTimeUnit);
                    var analyzerTimeAccessType = analyzerTimeRepository.GetOrDefault();

                    // A null from GetOrDefault means no record exists yet, so a record named
                    // "default" is created with the computed count.
                    if (analyzerTimeAccessType == null) {
                        analyzerTimeAccessType = new LicenseAnalyzerTimeAccessType {
                            Name = "default",
                            AssignedUnits = analyzerMinutes
                        };

                        analyzerTimeRepository.Identify(analyzerTimeAccessType);
                        analyzerTimeRepository.Add(analyzerTimeAccessType);
                    } else if (analyzerTimeAccessType.AssignedUnits != analyzerMinutes) {
                        analyzerTimeAccessType.AssignedUnits = analyzerMinutes;
                        analyzerTimeRepository.Update(analyzerTimeAccessType);
                    }
                } catch (Exception exception) {
                    // The exception is logged with the license and user context and then
                    // swallowed, so callers never see a failure from this block.
                    _licenseLogger.LogAnalyzerTimeAccessTypeError(license, _userContext, exception);
                }
            }
        }
    }
}
