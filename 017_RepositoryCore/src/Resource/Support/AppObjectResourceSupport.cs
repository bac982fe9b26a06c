/*
 * Publishes or unpublishes one app object by ID and keeps the draft link between objects
 * consistent. An object's SourceObject holds another object's EngineObjectId, and that source's
 * DraftObject holds the first object's EngineObjectId. Both methods call IAppObjectActions first.
 * They then clear the link in a separate transaction with security disabled, and finally write
 * audit entries.
 */
using System;
using System.Data.Entity;

using EntityFramework.Extensions;

using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System.Globalization;

namespace Repository.Core.Resource.Support
{
    internal class AppObjectResourceSupport : IAppObjectResourceSupport
    {
        private readonly IModelRepository<AppObject> _appObjectRepository;
        private readonly IAppObjectActions _appObjectActions;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IUserContext _userContext;
        private readonly IPrivileges _privileges;
        private readonly IQSLogManager _logManager;
        private readonly ILogMaster _logMaster;
        private readonly IQSLog _auditLog;

        public AppObjectResourceSupport(
            IModelRepository<AppObject> appObjectRepository,
            IAppObjectActions appObjectActions,
            ITransactionUtility transactionUtility,
            IUserContext userContext,
            IPrivileges privileges,
            IQSLogManager logManager,
            ILogMaster logMaster)
        {
            this._appObjectRepository = appObjectRepository;
            this._appObjectActions = appObjectActions;
            this._transactionUtility = transactionUtility;
            this._userContext = userContext;
            this._privileges = privileges;
            this._logManager = logManager;
            this._logMaster = logMaster;

            // The audit logger is fetched once per instance for the Audit facility.
            _auditLog = _logManager.GetLogger(Facility.Audit, GetType());
         }

        public AppObject InternalPublish(Guid id)
        {
            // Loads the object under the caller's normal security, unlike InternalUnpublish, and
            // publishes it unapproved.
            var appObject = _appObjectActions.Publish(_appObjectRepository.Get(id), false);
            // Only an object with a SourceObject needs its link cleared after publishing.
            if (!string.IsNullOrEmpty(appObject.SourceObject))
            {
                this._transactionUtility.RunInTransaction(
                    () =>
                    {
                        using (this._privileges.DisableSecurity())
                        {
                            var app = appObject;
                            var src = this._appObjectRepository.GetOrDefault(x => x.EngineObjectId == app.SourceObject);
                            if (src != null)
                            {
                                // Expects the source's DraftObject to point back at this object
                                // before the link is cleared.
                                DebugUtil.Assert(src.DraftObject == appObject.EngineObjectId);
                                // Links are cleared to empty strings, which the IsNullOrEmpty
                                // checks treat as "no link".
                                src.DraftObject = string.Empty;
                                this._appObjectRepository.Update(src);
                            }
                            // This side is cleared even when no source object is found.
                            appObject.SourceObject = string.Empty;
                            // `appObject` becomes the saved instance, which the audit message and
                            // the return value then use.
                            appObject = this._appObjectRepository.Update(appObject);
                        }
                    });
            }
            _auditLog.Info(new AuditLogData(_userContext), () => Format.AsInvariant($"AppObject '{appObject.Name}' ({appObject.ID}) was published by user '{_userContext.CurrentUser().UserName()}'"));
            return appObject;
        }

        public AppObject InternalUnpublish(Guid id)
        {
            AppObject appObject;

            // Loaded with security disabled, so an object the user cannot read is still found.
            using (_privileges.DisableSecurity())
            {
                appObject = _appObjectRepository.Get(id);
            }

            if (!appObject.Published)
            {
                // An unpublished object returns unchanged, with no update and no log entries.
                return appObject;
            }

            appObject = _appObjectActions.Unpublish(appObject);

            this._transactionUtility.RunInTransaction(
                () =>
                {
                    using (_privileges.DisableSecurity())
                    {
                        // Unpublishing clears the link from this object's side: the draft's
                        // SourceObject and this object's DraftObject.
                        if (!String.IsNullOrEmpty(appObject.DraftObject))
                        {
                            var obj = _appObjectRepository.GetOrDefault(x => x.EngineObjectId == appObject.DraftObject);
                            if (obj != null)
                            {
                                obj.SourceObject = string.Empty;
                                _appObjectRepository.Update(obj);
                            }
                            appObject.DraftObject = string.Empty;
                        }

                        // Saved even when there was no draft link, so the object returned is the
                        // repository's instance.
                        appObject = this._appObjectRepository.Update(appObject);
                    }
                });
            // Two entries are written: an activity entry through the log master, and an
            // audit-facility entry that reports the requested ID.
            _logMaster.AddAuditActivityLogging(_logManager, this.GetType(), this._userContext, appObject.ID.ToString(), appObject.Name, "/qrs/{id}/unpublish", UseCase.UnpublishAppObject, 0, "Success", String.Format(CultureInfo.InvariantCulture, "AppOject id '{0}' and AppObject name '{1}' was unpublished by user '{2}'", appObject.ID, appObject.Name, this._userContext.CurrentRealUser().UserName()), null);
            _auditLog.Info(new AuditLogData(_userContext), () => string.Format(CultureInfo.InvariantCulture, "AppObject '{0}' was unpublished by user '{1}''", id, _userContext.CurrentUser().UserName()));
            return appObject;
        }
    }
}
