/*
 * Adjusts engine service records as they are read. On a node that is not single-node-only, the
 * document directory is replaced by the cluster app folder. The max core mask settings are then
 * either capped by the licensed core count or reset to their persisted values.
 * PrepareVirtualProperties loads the license into a field and SetVirtualProperties reads that
 * field for each item, so the core limit only applies after PrepareVirtualProperties has run;
 * until then the field is null and the persisted masks are used.
 */
using Garvovex.Sense.Logging;
using Garvovex.Sense.Common;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Expressions;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Core.Licensing;

namespace Repository.Core.Repository
{
    internal class EngineServiceRepository : ModelRepository<EngineService>
    {
        private readonly ILicenseVault _licenseVault;
        private readonly IMaxCoreMaskLimiter _maxCoreMaskLimiter;
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;
        private readonly IPrivileges _privileges;
        private readonly INodeConfig _nodeConfig;
        private readonly IUserContext _userContext;

        /// <summary>
        /// Filled by PrepareVirtualProperties. A null value here, a null LicenseEntity or a core
        /// count of zero makes SetVirtualProperties skip the limiter.
        /// </summary>
        private ILicenseContainer _license;

        public EngineServiceRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<EngineService> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<EngineService> validator,
            ILicenseVault licenseVault,
            IMaxCoreMaskLimiter maxCoreMaskLimiter,
            IRepositoryFolderInformation repositoryFolderInformation)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory,
                associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig,
                validator)
        {
            _licenseVault = licenseVault;
            _maxCoreMaskLimiter = maxCoreMaskLimiter;
            _repositoryFolderInformation = repositoryFolderInformation;
            _privileges = privileges;
            _nodeConfig = nodeConfig;
            _userContext = userContext;
        }

        protected override void PrepareVirtualProperties()
        {
            // Only the license lookup runs inside the DisableSecurity scope; the using block ends
            // that scope as soon as the license is read.
            using (_privileges.DisableSecurity())
            {
                _license = _licenseVault.GetCurrentLicense(LicenseProductLevel.Igroup,
                                                           _userContext);
            }
        }

        protected override EngineService SetVirtualProperties(EngineService item)
        {
            if (!_nodeConfig.SingleNodeOnly)
            {
                // A null cluster app folder leaves the existing directory unchanged.
                item.Settings.DocumentDirectory = _repositoryFolderInformation.ServiceClusterAppFolder ??
                                                  item.Settings.DocumentDirectory;
            }

            using (_privileges.DisableSecurity())
            {
                // The limiter runs only for a positive licensed core count. If Limit returns true,
                // the item is returned with the masks as the limiter left them. If it returns
                // false, or there is no usable license, control falls through to the reset below.
                if (_license?.LicenseEntity?.NumberOfCores > 0 &&
                    _maxCoreMaskLimiter.Limit(item, _license.LicenseEntity.NumberOfCores))
                {
                    return item;
                }
            }

            // In the fallback, each effective mask (the low and high masks and the three group
            // pairs) is copied from its persisted counterpart, so the exposed values equal what
            // was stored.
            item.Settings.MaxCoreMask = item.Settings.MaxCoreMaskPersisted;
            item.Settings.MaxCoreMaskHi = item.Settings.MaxCoreMaskHiPersisted;
            item.Settings.MaxCoreMaskGrp1 = item.Settings.MaxCoreMaskGrp1Persisted;
            item.Settings.MaxCoreMaskGrp1Hi = item.Settings.MaxCoreMaskGrp1HiPersisted;
            item.Settings.MaxCoreMaskGrp2 = item.Settings.MaxCoreMaskGrp2Persisted;
            item.Settings.MaxCoreMaskGrp2Hi = item.Settings.MaxCoreMaskGrp2HiPersisted;
            item.Settings.MaxCoreMaskGrp3 = item.Settings.MaxCoreMaskGrp3Persisted;
            item.Settings.MaxCoreMaskGrp3Hi = item.Settings.MaxCoreMaskGrp3HiPersisted;

            return item;
        }
    }
}
