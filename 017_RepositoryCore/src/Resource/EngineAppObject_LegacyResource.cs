/*
 * Gives the engine legacy access to app objects: publishing and unpublishing them, reading them,
 * and managing drafts. Most methods first require EngineApiAccessAllowed on the user context.
 * Drafts are linked both ways: the draft's SourceObject holds the source's EngineObjectId, and the
 * source's DraftObject holds the draft's EngineObjectId. LinkDraft sets up that pair, GetTarget
 * follows SourceObject back to the source, and CommitDraft copies a content hash to the source,
 * clears its DraftObject and deletes the draft. Linking and committing each write two audit
 * entries after the repository changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Model.Extensions;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Resource
{
    internal class EngineAppObject_LegacyResource : IEngineAppObject_LegacyResource
    {
        private readonly IModelRepository<AppObject> _appObjectRepository;
        private readonly IAppObjectResourceSupport _appObjectResourceSupport;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IUserContext _userContext;
        private readonly IPrivileges _privileges;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly IQSLogManager _logManager;
        private readonly ILogMaster _logMaster;
        private readonly IQSLog _auditLog;

        public EngineAppObject_LegacyResource(IModelRepository<AppObject> appObjectRepository,
            IAppObjectResourceSupport appObjectResourceSupport,
            ITransactionUtility transactionUtility,
            IUserContext userContext,
            IPrivileges privileges,
            IExpressionBuilder expressionBuilder,
            IQSLogManager logManager,
            ILogMaster logMaster)
        {
            _appObjectRepository = appObjectRepository;
            _appObjectResourceSupport = appObjectResourceSupport;
            _transactionUtility = transactionUtility;
            _userContext = userContext;
            _privileges = privileges;
            _expressionBuilder = expressionBuilder;
            _logManager = logManager;
            _logMaster = logMaster;
            // The audit logger is created once per instance, using the Audit facility and the
            // concrete type.
            _auditLog = _logManager.GetLogger(Garvovex.Sense.Logging.Facility.Audit, GetType());
        }

        public EngineAppObject EnginePublish(Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            // Publishing is done by the support object. This method only checks access and
            // converts the result to the engine shape.
            return _appObjectResourceSupport.InternalPublish(id).AsEngineAppObject();
        }

        public EngineAppObject EngineUnpublish(Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            return _appObjectResourceSupport.InternalUnpublish(id).AsEngineAppObject();
        }

        public EngineAppObject GetEngineAppObject(Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            // Unlike the draft methods, this read passes true as a second argument to Get.
            return _appObjectRepository.Get(id, true).AsEngineAppObject();
        }

        public List<Guid> GetEngineAppObjectIDs(string filter)
        {
            // The filter text is turned into an expression with CaseComparator.Lower, and only the
            // IDs of the matching objects are returned.
            Expression expression = _expressionBuilder.FromFilter<AppObject>(filter, CaseComparator.Lower);
            return _appObjectRepository.GetAll(expression).Select(o => o.ID).ToList();
        }

        [RESTMethodLogging(Service = GarvovexService.Engine, ManualLogging = true)]
        public EngineAppObject LinkDraft(Guid draftid, Guid srcid)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            AppObject source;

            source = _appObjectRepository.Get(srcid);

            // A source that already holds a DraftObject value is rejected, so a source can be
            // linked to at most one draft.
            if (!string.IsNullOrEmpty(source.DraftObject))
            {
                throw new ValidationFailedException(() => QRS.repository_core_resource_appobjectresource_linkdraft_draft_already_exist);
            }

            AppObject draft = _appObjectRepository.Get(draftid);

            // Both updates share one transaction, so the two-way link is saved completely or not
            // at all.
            _transactionUtility.RunInTransaction(() =>
            {
                draft.SourceObject = source.EngineObjectId;
                // The draft is updated under the caller's security before the source. The source
                // then reads EngineObjectId from the returned draft.
                draft = _appObjectRepository.Update(draft);

                // Only the update to the source runs with security disabled, so the caller needs
                // update rights on the draft alone.
                using (_privileges.DisableSecurity())
                {
                    source.DraftObject = draft.EngineObjectId;
                    source = _appObjectRepository.Update(source);
                }
            });

            // The activity entry names the real user, while the audit log line below names the
            // current user.
            _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, source.ID.ToString(), source.Name, $"/qrs/draftid}}/draft?objectid={{srcid}}", UseCase.CreateDraftAppObject, 0, "Success", $"Draft '{draft.ID}' of AppOject id '{source.ID}' and AppObject name '{source.Name}' was created by user '{_userContext.CurrentRealUser().UserDirectory}\\{_userContext.CurrentRealUser().UserId}'");

            _auditLog.Info(new AuditLogData(_userContext), () => string.Format(CultureInfo.InvariantCulture, "Draft '{0}' of AppObject '{1}' was created by user '{2}\\{3}'", draft.ID, source.ID, _userContext.CurrentUser().UserDirectory, _userContext.CurrentUser().UserId));

            return draft.AsEngineAppObject();
        }

        [RESTMethodLogging(Service = GarvovexService.Engine, ManualLogging = true)]
        public EngineAppObject GetTarget(Guid draftid)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            AppObject draft = _appObjectRepository.Get(draftid);

            // A draft is found from its source through SourceObject. No match means the object is
            // not a draft, or its source no longer exists.
            AppObject target = _appObjectRepository.GetOrDefault(x => x.EngineObjectId == draft.SourceObject);

            if (target is null)
            {
                throw new ValidationFailedException(() => QRS.repository_core_resource_appobjectresource_commitdraft_item_not_a_draft);
            }

            return target.AsEngineAppObject();
        }

        [RESTMethodLogging(Service = GarvovexService.Engine, ManualLogging = true)]
        public EngineAppObject CommitDraft(Guid draftid, string contentHash)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            AppObject draft = _appObjectRepository.Get(draftid);

            AppObject target = _appObjectRepository.GetOrDefault(x => x.EngineObjectId == draft.SourceObject);

            if (target is null)
            {
                throw new ValidationFailedException(() => QRS.repository_core_resource_appobjectresource_commitdraft_item_not_a_draft);
            }

            // The hash and the cleared DraftObject are set before the transaction, which only
            // saves them.
            target.ContentHash = contentHash;
            target.DraftObject = string.Empty;

            // The update and the delete run in two separate transactions. If the delete fails, the
            // target has already been saved with its new hash and empty DraftObject.
            _transactionUtility.RunInTransaction(() =>
            {
                using (_privileges.DisableSecurity())
                {
                    target = _appObjectRepository.Update(target);
                }
            });

            _transactionUtility.RunInTransaction(() =>
            {
                using (_privileges.DisableSecurity())
                {
                    // The draft is deleted by the ID the caller supplied, after the target no
                    // longer points to it.
                    _appObjectRepository.Delete(draftid);
                }
            });

            if (_userContext != null)
            {
                _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, target.ID.ToString(), target.Name, $"/qrs/draftid}}/draft?objectid={{srcid}}", UseCase.CommitDraftAppObject, 0, "Success", $"Draft '{draft.ID}' of AppOject id '{target.ID}' and AppObject name '{target.Name}' was committed by user '{_userContext.CurrentUser().UserDirectory}\\{_userContext.CurrentUser().UserId}'");
            }

            // The audit message uses the draftid argument, while the activity entry above uses
            // draft.ID.
            _auditLog.Info(new AuditLogData(_userContext), () => string.Format(CultureInfo.InvariantCulture, "Draft '{0}' of AppObject '{1}' was committed by user '{2}\\{3}'", draftid, target.ID, _userContext.CurrentUser().UserDirectory, _userContext.CurrentUser().UserId));

            // The result is the updated target returned by the repository, not the deleted draft.
            return target.AsEngineAppObject();
        }
    }
}
