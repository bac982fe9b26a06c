/*
 * Gathers helpers used when deciding a user's license access type. They cover the current UTC
 * time, the local node ID, audit logging of denied requests, a check for whether license rules
 * could depend on user attributes, a check of the user's prioritized allotment, and a choice
 * between two results. The repositories and the rule attribute helper are wrapped in Lazy and
 * resolved only on first use through private properties, so constructing the class does not build
 * them. The methods hold no state beyond these dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Licensing.LicenseServer;
using Repository.Core.Logging;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Licensing.AccessTypes
{
    internal class AccessTypeUtil : IAccessTypeUtil
    {
        private readonly IQSLogManager _logManager;
        private readonly IUserContext _userContext;
        private readonly IPrivileges _privileges;
        private readonly ISystemInformation _systemInformation;
        private readonly Garvovex.Sense.Common.Logging.ILogMaster _logMaster;
        private readonly Lazy<IRuleAttributeHelper> _lazyRuleAttributeHelper;
        private readonly Garvovex.Sense.Common.IDateTimeProvider _dateTimeProvider;
        private readonly Lazy<IModelRepository<UserDirectory>> _lazyUserDirectoryRepository;
        private readonly Lazy<IModelRepository<SystemRule>> _lazySystemRuleRepository;
        private readonly ILicenseServiceAllotmentsClient _licenseServiceAllotmentsClient;
        public AccessTypeUtil(
            IQSLogManager logManager,
            Lazy<IModelRepository<UserDirectory>> lazyUserDirectoryRepository, 
            Lazy<IModelRepository<SystemRule>> lazySystemRuleRepository,
            IUserContext userContext, IPrivileges privileges, ISystemInformation systemInformation,
            Garvovex.Sense.Common.Logging.ILogMaster logMaster,
            Lazy<IRuleAttributeHelper> lazyRuleAttributeHelper,
            Garvovex.Sense.Common.IDateTimeProvider dateTimeProvider, ILicenseServiceAllotmentsClient licenseServiceAllotmentsClient)
        {
            _userContext = userContext;
            _privileges = privileges;
            _systemInformation = systemInformation;
            _logMaster = logMaster;
            _lazyRuleAttributeHelper = lazyRuleAttributeHelper;
            _dateTimeProvider = dateTimeProvider;
            _logManager = logManager;
            _lazyUserDirectoryRepository = lazyUserDirectoryRepository;
            _lazySystemRuleRepository = lazySystemRuleRepository;
            _licenseServiceAllotmentsClient = licenseServiceAllotmentsClient;
        }

        private IRuleAttributeHelper RuleAttributeHelper
        {
            get { return _lazyRuleAttributeHelper.Value; }
        }

        private IModelRepository<UserDirectory> UserDirectoryRepository
        {
            get { return _lazyUserDirectoryRepository.Value; }
        }

        private IModelRepository<SystemRule> SystemRuleRepository
        {
            get { return _lazySystemRuleRepository.Value; }
        }
        /// <summary>
        /// Reads the injected provider on every access rather than caching a time.
        /// </summary>
        public DateTime UtcNow => _dateTimeProvider.UtcNow();

        public string LocalServerNodeId => _systemInformation.LocalNode.ID.ToString();

        public void LogAccessDenied(Guid accessId, AccessTypeRequest request, int sessionCount, AccessTypeEnum accessType, Garvovex.Sense.Common.Logging.UseCase useCase)
        {
            // Writes two entries: first a license log record at Info with operation UsageDenied,
            // then an audit security entry at Error with status 403 for the request-access-type
            // path. SessionID passes through ToHashedGuid, and a null SessionID leaves that part
            // of the text empty.
            _logManager.LogLicenseData(GetType(), Garvovex.Sense.Logging.QSLogLevel.Info, new Logging.LicenseLogData(
                accessId, accessType, LicenseLogData.OperationType.UsageDenied, _userContext.CurrentRealUser(), _userContext.ProxySession),
                Garvovex.Sense.ExtendedFramework.Extensions.Format.AsInvariant($"SessionId: {request.SessionID?.ToHashedGuid()}, SessionCount {sessionCount}, Hostname: '{request.Hostname}'"));
            var userName = _userContext.CurrentRealUser().UserName();
            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, Garvovex.Sense.Common.Logging.SecurityClass.RemoteLicense, string.Empty, "0", null, "/qrs/requestaccesstype", useCase, 403, "Access denied",
                Garvovex.Sense.ExtendedFramework.Extensions.Format.AsInvariant($"Access was denied for User: '{userName}', with AccessID '{accessId}', SessionId: '{request.SessionID?.ToHashedGuid()}', SessionCount: '{sessionCount}', Hostname: '{request.Hostname}', OperationType: 'UsageDenied'"), null, true, Garvovex.Sense.Logging.QSLogLevel.Error);
        }

        public void LogNoAvailableAccess(AccessTypeRequest request, IEnumerable<AccessTypeEnum> requestedAccessTypes)
        {

            var userName = _userContext.CurrentRealUser().UserName();
            // Unlike LogAccessDenied, this writes only the audit entry, with UseCase.NotSet and no
            // access ID, and lists every requested type joined by a comma and a space.
            _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, Garvovex.Sense.Common.Logging.SecurityClass.RemoteLicense, string.Empty, "0", null, "/qrs/requestaccesstype", Garvovex.Sense.Common.Logging.UseCase.NotSet, 403, "Access denied",
                Garvovex.Sense.ExtendedFramework.Extensions.Format.AsInvariant($"Access was denied for User: '{userName}', SessionId: '{request.SessionID?.ToHashedGuid()}', Hostname: '{request.Hostname}', Requested access types: '{string.Join(", ", requestedAccessTypes)}', OperationType: 'UsageDenied'"), null, true, Garvovex.Sense.Logging.QSLogLevel.Error);
        }

        public bool CouldDependOnUserSync()
        {
            User currentUser = _userContext.CurrentRealUser();
            // A user who already has any attributes is never reported as depending on sync.
            if (currentUser.Attributes.Any())
            {
                return false;
            }

            try
            {
                // Security checks are switched off for the lookups below and restored when the
                // using block ends, including on an early return.
                using (_privileges.DisableSecurity())
                {
                    var userDirectoryName = currentUser.UserDirectory;
                    // Returns false unless some directory with the user's directory name is both
                    // configured and operational.
                    if (!UserDirectoryRepository.GetAll(ud => ud.UserDirectoryName == userDirectoryName)
                            .Any(ud => ud.Configured && ud.Operational))
                    {
                        return false;
                    }

                    // These are the attribute names the rules helper reports as accessible on
                    // User; rule pieces starting with any of them do not count.
                    var userAttributesToIgnore = RuleAttributeHelper.GetAccessibleAttributes(typeof(User), false);

                    // Each rule with category "License" is split on "user.", dropping empty
                    // pieces, and the first piece is skipped unless it starts with "user." in any
                    // letter case. For "resource.x = 1 and user.group = 'y'" the pieces are
                    // "resource.x = 1 and " and "group = 'y'". The first is skipped, and if no
                    // accessible attribute name prefixes "group", the method returns true.
                    if (SystemRuleRepository.GetAll(rule => rule.Category == "License")
                        .Select(licenseRule => licenseRule.Rule.Split(new[] { "user." }, StringSplitOptions.RemoveEmptyEntries))
                        .Any(ruleSplitOnUser => ruleSplitOnUser.Skip(ruleSplitOnUser[0].StartsWith("user.", StringComparison.OrdinalIgnoreCase) ? 0 : 1).Any(s => !userAttributesToIgnore.Any(k => s.StartsWith(k, StringComparison.OrdinalIgnoreCase)))))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                //Ignore
            }

            // Reached when no rule matched, or when any lookup or split threw, since the catch
            // discards every exception. An empty rule text, which leaves no piece to index, also
            // ends here.
            return false;
        }

        public bool VerifyAccessType(User currentUser, AccessTypeEnum accessType)
        {
            // True only when an allotment is found for the user and its access type equals the
            // requested one; finding no allotment gives false.
            return _licenseServiceAllotmentsClient.TryGetPrioritizedAllotment(currentUser, false, false, false, out var allotment) && allotment.Allotment.ToAccessType() == accessType;
        }

        public AccessTypeResultWrapper ChooseMostSpecificResult(AccessTypeResultWrapper thisResult, AccessTypeResultWrapper thatResult)
        {
            var thisResultCode = thisResult.Result.AccessTypeResultCode;
            var thatResultCode = thatResult.Result.AccessTypeResultCode;

            // The larger result code wins and ties go to thatResult. With thisResult at 5 and
            // thatResult at 2, thisResult is returned; with both at 3, thatResult is.
            return thisResultCode > thatResultCode ? thisResult : thatResult;
        }
    }
}
