/*
 * Adds audit trails to stream creation and deletion on top of the generic model repository. On
 * deletion it first unpublishes every app published to the streams being removed. Each added
 * stream is logged twice: once to the repository-filter audit logger and once as an activity
 * record through _logMaster. Deletion runs the unpublish step and the base delete inside one
 * RunInTransaction call. Once that call returns, it writes the same pair of log entries for each
 * stream.
 */
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Communication.REST.Server;
using @Stream = Repository.Domain.Model.Stream;

namespace Repository.Core.Repository
{
    internal class StreamRepository : ModelRepository<@Stream>, IStreamRepository
    {
        private readonly IUserContext _userContext;
        /// <summary>
        /// These are wrapped in Lazy, so the app repository and app actions are resolved only when
        /// a delete first reads .Value; adding streams never touches them.
        /// </summary>
        private readonly Lazy<IModelRepository<App>> _appRepository;
        private readonly Lazy<IAppActions> _appActions;
        private readonly ILogMaster _logMaster;
        private readonly IQSLog _auditLog;
        /// <summary>
        /// Resolved once through reflection to StreamRepository itself and passed to GetLogger, so
        /// the audit logger is tied to this class.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        public StreamRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter,
            ICollector<@Stream> collector, IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil, IExpressionBuilder expressionBuilder, IUserContext userContext, 
            IPrivileges privileges, ITransactionUtility transactionUtility, INodeConfig nodeConfig,
            IEntityValidator<@Stream> validator, Lazy<IModelRepository<App>> appRepository, Lazy<IAppActions> appActions, ILogMaster logMaster)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _userContext = userContext;
            _appRepository = appRepository;
            _appActions = appActions;
            _logMaster = logMaster;
            _auditLog = logManager.GetLogger(Facility.RepositoryFilter, _declaringType);
        }

        protected override IEnumerable<@Stream> PostAddMany(IEnumerable<Guid> ids, IEnumerable<@Stream> items, bool appendPrivileges,
            long privilegesFilter)
        {
            foreach (var item in items)
            {

                // Audit logging
                _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Add, _userContext, item.ID),
                    () => string.Format(CultureInfo.InvariantCulture, "Stream with name '{0}' added by user '{1}'", item.Name, _userContext.CurrentRealUser().UserName()));
                // This message text is built eagerly, whereas the _auditLog entry above formats
                // its text only when its lambda is invoked; both records report a fixed code 0 and
                // "Success" for every item.
                _logMaster.AddAuditActivityLogging(
                    LogManager,
                    GetType(),
                    _userContext,
                    item.ID.ToString(),
                    item.Name,
                    "/qrs/streamadd",
                    UseCase.StreamAdd,
                    0,
                    "Success",
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Stream with name '{0}' added by user '{1}'",
                        item.Name,
                        _userContext.CurrentRealUser().UserName()),
                    null,
                    false);
            }
            // Logging happens before delegating, so an exception from either logger stops the base
            // post-processing and its returned items.
            return base.PostAddMany(ids, items, appendPrivileges, privilegesFilter);
        }
        
        protected override void ExecuteDeleteMany(IEnumerable<@Stream> items)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                var streamIds = items.Select(item => item.ID).ToList(); // convert to list and avoid multiple evaluation of potential LINQ-expression (e.g. item idents in delete parameter)
                
                // We need to unpublish all apps published to the deleted stream
                using (Privileges.DisableSecurity())
                {
                    // The null check on x.Stream must come first so apps with no stream are
                    // skipped before Stream.ID is read; e.g. with streamIds [A, B], an app on A is
                    // selected and an app without a stream is not.
                    var apps = _appRepository.Value.GetAll(x => x.Stream != null && streamIds.Contains(x.Stream.ID)).ToList();
                    // This runs inside the DisableSecurity scope, which is disposed before the
                    // base delete but still within the same transaction.
                    _appActions.Value.UnpublishMany(apps);
                }

                // Call base.ExecuteDeleteMany for each item after we have unpublished apps
                base.ExecuteDeleteMany(items);
            });

            // Audit logging
            foreach (var item in items)
            {
                // Reached only if RunInTransaction returns normally; items is enumerated again
                // here, so it must yield the same streams on this pass as inside the transaction.
                _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Delete, _userContext, item.ID),
                    () => string.Format(CultureInfo.InvariantCulture, "Stream '{0}' deleted", item.Name));
                // Unlike the add path, this message carries the stream ID and the deleting user,
                // while the _auditLog entry above names only the stream.
                _logMaster.AddAuditActivityLogging(LogManager,
                    GetType(),
                    _userContext,
                    item.ID.ToString(),
                    item.Name,
                    "/qrs/streamdelete",
                    UseCase.StreamDelete,
                    0,
                    "Success",
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Stream with id '{0}' and name '{1}' was deleted by '{2}'",
                        item.ID,
                        item.Name,
                        _userContext.CurrentRealUser().UserName()),
                    null,
                    false);
            }
        }

    }
}
