/*
 * Serves REST actions on app objects: add, publish, unpublish, approve and unapprove. Add stores
 * the object through the model repository inside a transaction and then writes an audit activity
 * entry. Publish and unpublish are handed whole to the support service. Approve and unapprove load
 * the object and let the actions service change its state. They then record the change twice: once
 * through the log master with the real user's name, and once to the audit-activity logger with the
 * current user's name.
 */
using System;
using System.Globalization;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;

namespace Repository.Core.Resource
{
    internal class AppObjectResource : IAppObjectResource
    {
        private readonly IModelRepository<AppObject> _appObjectRepository;
        private readonly IAppObjectResourceSupport _appObjectResourceSupport;
        private readonly IAppObjectActions _appObjectActions;
        private readonly IQSLog _auditLog;
        private readonly ILogMaster _logMaster;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IUserContext _userContext;
        private readonly IQSLogManager _logManager;

        public AppObjectResource(IModelRepository<AppObject> appObjectRepository,
            IAppObjectResourceSupport appObjectResourceSupport, IAppObjectActions appObjectActions,
            ITransactionUtility transactionUtility, IUserContext userContext, IQSLogManager logManager, ILogMaster logMaster)
        {
            _appObjectRepository = appObjectRepository;
            _appObjectResourceSupport = appObjectResourceSupport;
            _appObjectActions = appObjectActions;
            _transactionUtility = transactionUtility;
            _userContext = userContext;
            _logMaster = logMaster;
            _logManager = logManager;
            // The audit logger is created once per instance for the audit activity facility, and
            // Approve and Unapprove both use it.
            _auditLog = logManager.GetLogger(Facility.AuditActivity, GetType());
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public AppObject Add(AppObject item, bool appendPrivileges = false)
        {
            // The audit entry is written after this transaction block, using the ID and name of
            // the item the repository returned rather than the incoming argument.
            _transactionUtility.RunInTransaction(() =>
            {
                _appObjectRepository.Identify(item);
                item = _appObjectRepository.Add(item, appendPrivileges);
            });
            _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext,
                item.ID.ToString(), item.Name, "/qrs/privileges={appendPrivileges}",
                UseCase.AddAppObject, 0, "Success",
                string.Format(CultureInfo.InvariantCulture,
                    "AppObject id '{0}' and AppObject name '{1}' was added by user '{2}'",
                    item.ID, item.Name, _userContext.CurrentRealUser().UserName()));
            return item;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public AppObject Publish(Guid id)
        {
            // Publishing, and whatever checks and logging go with it, is left entirely to the
            // support service.
            return _appObjectResourceSupport.InternalPublish(id);
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public AppObject Unpublish(Guid id)
        {
            return _appObjectResourceSupport.InternalUnpublish(id);
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public AppObject Approve(Guid id)
        {
            // The object is loaded with false as the second argument to Get before the actions
            // service approves it. The returned object, not the loaded one, supplies the ID and
            // name for both log entries.
            AppObject approved=_appObjectActions.Approve(_appObjectRepository.Get(id, false));
            _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext,
                approved.ID.ToString(), approved.Name, "/qrs/app/object/{id}/approve",
                UseCase.ApproveAppObject, 0, "Success",
                string.Format(CultureInfo.InvariantCulture,
                    "AppOject id '{0}' and AppObject name '{1}' was approved by user '{2}'",
                    approved.ID, approved.Name, _userContext.CurrentRealUser().UserName()));
            // The message is built inside a lambda, so the string is only formatted if the logger
            // invokes it. It names the user from CurrentUser, whereas the entry above uses
            // CurrentRealUser.
            _auditLog.Info(new AuditLogData(_userContext), () => string.Format( CultureInfo.InvariantCulture, "AppObject '{0}' was approved by user '{1}''", id, _userContext.CurrentUser().UserName() ) );
            return approved;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public AppObject Unapprove(Guid id)
        {
            // Mirrors Approve, with the remove-approval use case and unapprove route text.
            AppObject unapproved = _appObjectActions.Unapprove(_appObjectRepository.Get(id, false));
            _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext,
                unapproved.ID.ToString(), unapproved.Name, "/qrs/app/object/{id}/unapprove",
                UseCase.RemoveApprovalFromAppObject, 0, "Success",
                string.Format(CultureInfo.InvariantCulture,
                    "AppOject id '{0}' and AppObject name '{1}' was unapproved by user '{2}'",
                    unapproved.ID, unapproved.Name, _userContext.CurrentRealUser().UserName()));
            _auditLog.Info(new AuditLogData(_userContext), () => string.Format( CultureInfo.InvariantCulture, "AppObject '{0}' was unapproved by user '{1}''", id, _userContext.CurrentUser().UserName() ) );
            return unapproved;
        }
    }
}
