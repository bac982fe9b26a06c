/*
 * Exposes data connections to engine-side callers: it lists, fetches, adds and updates them as
 * EngineDataConnection objects, and checks whether a proposed create or update would be allowed.
 * The list, get, add and update calls first require the caller's context to permit engine API
 * access. Each incoming item is converted through EngineDataConnection.From into a fresh
 * DataConnection using the entity cache, and results go back through To. The permission checks
 * build such an entity and ask the security rule engine whether the current user, in the current
 * environment, may act on it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Repository.Localization;
using Repository.Core.Exceptions;

namespace Repository.Core.Resource
{
    internal class DataConnectionResource : IDataConnectionResource
    {
        private readonly IModelRepository<DataConnection> _dataConnectionRepository;
        private readonly IPrivileges _privileges;
        private readonly IUserContext _userContext;
        private readonly IRepositoryEntityCache _repositoryEntityCache;
        private readonly ISecurityRuleEngine _securityRuleEngine;

        public DataConnectionResource(IModelRepository<DataConnection> dataConnectionRepository, IPrivileges privileges,
            IUserContext userContext, IRepositoryEntityCache repositoryEntityCache, ISecurityRuleEngine securityRuleEngine)
        {
            _dataConnectionRepository = dataConnectionRepository;
            _privileges = privileges;
            _userContext = userContext;
            _repositoryEntityCache = repositoryEntityCache;
            _securityRuleEngine = securityRuleEngine;
        }

        public List<EngineDataConnection> GetAllEngineDataConnections()
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new Garvovex.Sense.Common.Exceptions.SecurityException("Engine API not available for calling service");
            }

            // Every connection the repository returns is converted; nothing is filtered here.
            return _dataConnectionRepository.GetAll()
                .Select(EngineDataConnection.To)
                .ToList();
        }

        [RESTMethodLogging(AuditServiceLog = true, UseCase = UseCase.GetEngineDataConnection, Service = GarvovexService.Repository)]
        public EngineDataConnection GetEngineDataConnection(Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new Garvovex.Sense.Common.Exceptions.SecurityException("Engine API not available for calling service");
            }
            return EngineDataConnection.To(_dataConnectionRepository.Get(id));
        }

        [RESTMethodLogging(AuditServiceLog = true, UseCase = UseCase.AddEngineDataConnection, Service = GarvovexService.Repository)]
        public EngineDataConnection AddEngineDataConnection(EngineDataConnection item)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new Garvovex.Sense.Common.Exceptions.SecurityException("Engine API not available for calling service");
            }

            var dataConnection = new DataConnection();
            EngineDataConnection.From(item, dataConnection, _repositoryEntityCache);
            using (_privileges.DisableSecurity())
            {
                // Security is disabled for this lookup, so a connection with the same name counts
                // as a clash even if the caller cannot see it. The using block ends before the
                // add, which runs outside it.
                if (_dataConnectionRepository.GetOrDefault(x => x.Name == item.qName) != null)
                {
                    throw new ValidationFailedException("Uniqueness constraint violation");
                }
            }

            dataConnection.Identify();
            dataConnection = _dataConnectionRepository.Add(dataConnection);
            // The audit keys are set only after the add succeeds, so a failed add leaves no
            // success message.
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = item.qName;
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                string.Format(CultureInfo.InvariantCulture, "Engine Data connection with name '{0}' added",
                    dataConnection.Name);

            return EngineDataConnection.To(dataConnection);
        }

        [RESTMethodLogging(AuditServiceLog = true, UseCase = UseCase.UpdateEngineDataConnection, Service = GarvovexService.Repository)]
        public EngineDataConnection UpdateEngineDataConnection(EngineDataConnection item, Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new Garvovex.Sense.Common.Exceptions.SecurityException("Engine API not available for calling service");
            }

            var dataConnection = new DataConnection();
            EngineDataConnection.From(item, dataConnection, _repositoryEntityCache);
            // The stored entity is built from the item alone; the id argument only feeds the audit
            // info below.
            dataConnection = _dataConnectionRepository.Update(dataConnection);
            _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = id.ToString();
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = item.qName;
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                string.Format(CultureInfo.InvariantCulture,
                    "Engine Data connection with id '{0}' and name '{1}' was updated", id, dataConnection.Name);

            return EngineDataConnection.To(dataConnection);
        }

        [RESTMethodLogging(Service = GarvovexService.Repository)]
        public bool EngineAllowUpdate(EngineDataConnection item)
        {
            if (item == null)
            {
                throw new ArgumentException(QRS.repository_core_repository_common_modelrepository_identify_item_is_null);
            }

            // The item's own ID decides whether this checks an update of a stored connection or of
            // one not yet stored.
            var conn = _dataConnectionRepository.GetOrDefault(item.qID);
            
            if (conn == null)
            {
                // With no stored connection, the check falls back to the same evaluation used for
                // creation, but with the Update action.
                return CheckAction(item, SecurityActions.Update);
            }

            // Both checks must pass. The user must be allowed to update the stored connection, and
            // also the proposed version with its owner forced back to the stored owner, so an
            // owner changed in the item cannot widen access.
            if (_securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(), _userContext.Environment(), conn, SecurityActions.Update))
            {
                // Check that the identity will not move outside the owners sphere
                var newConn = new DataConnection();
                EngineDataConnection.From(item, newConn, _repositoryEntityCache);
                newConn.Owner = conn.Owner;

                return _securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(), _userContext.Environment(), newConn, SecurityActions.Update);
            }
            return false;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository)]
        public bool EngineAllowCreate(EngineDataConnection item)
        {
            // Creation uses the same owner defaulting as the update fallback, with the Create
            // action.
            return CheckAction(item, SecurityActions.Create);            
        }

        private bool CheckAction(EngineDataConnection item, SecurityActions action)
        {
            if (item == null)
            {
                throw new ArgumentException(QRS.repository_core_repository_common_modelrepository_identify_item_is_null);
            }

            var conn = new DataConnection();
            EngineDataConnection.From(item, conn, _repositoryEntityCache);

            // A connection without an owner is evaluated as if owned by the current user.
            // Anonymous users get false at once, before the rule engine is asked.
            if (conn.Owner == null)
            {
                var user = _userContext.CurrentUser();
                if (user.IsAnonymous())
                {
                    return false;
                }

                conn.Owner = user;
            }

            return _securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(), _userContext.Environment(), conn, action);
        }        
    }
}
