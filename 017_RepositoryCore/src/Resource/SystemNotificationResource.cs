/*
 * Queues system notifications to be triggered by ID. Trigger wraps a single ID for TriggerMany.
 * TriggerMany checks that the endpoint is enabled, loads the notifications with elevated
 * privileges, and fails if any are missing. It then applies the caller's security filter, fails if
 * any are filtered out, and enqueues them under a security allowance scope. The load is elevated
 * so that missing notifications and forbidden notifications give different errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Repository.Core.Exceptions;
using Repository.Core.Licensing;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using static Repository.Core.Resource.Support.SystemNotificationTrigger;

namespace Repository.Core.Resource
{
    public class SystemNotificationResource : ISystemNotificationResource
    {
        private readonly ISecurityFilter _securityFilter;
        private readonly IPrivileges _privileges;
        private readonly ILicenseVault _licenseVault;
        private readonly IUserContext _userContext;
        private readonly ISecurityAllowance _securityAllowance;
        private readonly IModelRepository<SystemNotification> _systemNotificationRepository;
        private readonly ISystemNotificationTrigger _systemNotificationTrigger;

        public SystemNotificationResource(ISecurityFilter securityFilter,
            IPrivileges privileges,
            ILicenseVault licenseVault,
            IUserContext userContext,
            ISecurityAllowance securityAllowance,
            IModelRepository<SystemNotification> systemNotificationRepository,
            ISystemNotificationTrigger systemNotificationTrigger)
        {
            _securityFilter = securityFilter;
            _privileges = privileges;
            _licenseVault = licenseVault;
            _userContext = userContext;
            _securityAllowance = securityAllowance;
            _systemNotificationRepository = systemNotificationRepository;
            _systemNotificationTrigger = systemNotificationTrigger;
        }

        public void Trigger(Guid id)
        {
            TriggerMany(id);
        }

        public void TriggerMany(params Guid[] ids)
        {
            // Capability and license checks come first, so a disabled endpoint fails before any
            // data is read.
            EnsureEndpointEnabled();

            IList<SystemNotification> systemNotifications;
            using (_privileges.ElevatePrivileges())
            {
                systemNotifications = _systemNotificationRepository.GetAllByIdList(ids);
            }

            // If fewer notifications come back than IDs were given, the call fails as a whole. For
            // example, with three IDs and two found, nothing is enqueued.
            if (systemNotifications.Count < ids.Length)
            {
                throw new EntityNotFoundException(() => QRS.repository_core_resource_systemnotificationresource_triggermany_not_found);
            }

            // Filtering happens after the existence check. For example, if three notifications are
            // found but the caller may see only two, the call fails with access denied and nothing
            // is enqueued.
            systemNotifications = _securityFilter.Filter(systemNotifications).ToArray();
            if (systemNotifications.Count < ids.Length)
            {
                throw new SecurityException(() => QRS.repository_core_resource_systemnotificationresource_triggermany_access_denied);
            }

            // The allowance is held only while Enqueue runs and ends when the using block disposes
            // it.
            using (_securityAllowance.TriggerSystemNotifications(systemNotifications))
            {
                _systemNotificationTrigger.Enqueue(systemNotifications);
            }
        }

        private void EnsureEndpointEnabled()
        {
            // The SYSTEM_NOTIFICATIONS capability is checked before the license.
            _userContext.VerifyCapabilityEnabled("SYSTEM_NOTIFICATIONS");
            // Only a current license that has IsLefLicense set blocks the endpoint. With no
            // current license the comparison is false, and the call goes ahead.
            if (_licenseVault.GetCurrentLicense(LicenseProductLevel.Professional, _userContext)?.IsLefLicense == true)
            {
                throw new ValidationFailedException(() => QRS.repository_core_resource_systemnotificationresource_wrong_license_model);
            }
        }
    }
}
