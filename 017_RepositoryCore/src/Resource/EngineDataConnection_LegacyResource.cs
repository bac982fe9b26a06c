/*
 * Serves the legacy engine-facing API for data connections, converting between the engine's
 * EngineDataConnection shape and the repository's DataConnection model. The get, add and update
 * calls first require that the calling service has engine API access, then work through the model
 * repository. Add and update also leave the object name and a success message in the user
 * context's additional info. The two Allow methods answer permission questions without saving
 * anything. They build a DataConnection from the request and ask the security rule engine whether
 * the current user and environment permit the action.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Repository.Core.Repository.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Extensions;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Localization;

namespace Repository.Core.Resource
{
    internal class EngineDataConnection_LegacyResource : IEngineDataConnection_LegacyResource
    {
        private readonly IModelRepository<DataConnection> _dataConnectionRepository;
        private readonly IPrivileges _privileges;
        private readonly IUserContext _userContext;
        private readonly IRepositoryEntityCache _repositoryEntityCache;
        private readonly ISecurityRuleEngine _securityRuleEngine;

        public EngineDataConnection_LegacyResource(IModelRepository<DataConnection> dataConnectionRepository,
            IPrivileges privileges, IUserContext userContext, IRepositoryEntityCache repositoryEntityCache,
            ISecurityRuleEngine securityRuleEngine)
        {
            _dataConnectionRepository = dataConnectionRepository;
            _privileges = privileges;
            _userContext = userContext;
            _repositoryEntityCache = repositoryEntityCache;
            _securityRuleEngine = securityRuleEngine;
        }

        /// <summary>
        /// GetAll is called with a null filter and true, and every returned data connection is
        /// converted to the engine shape.
        /// </summary>
        public List<EngineDataConnection> GetAllEngineDataConnections()
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            return _dataConnectionRepository.GetAll(null, true).Select(x => x.AsEngineDataConnection()).ToList();
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, UseCase = UseCase.GetEngineDataConnection,
            AuditServiceLog = true)]
        public EngineDataConnection GetEngineDataConnection(Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            return _dataConnectionRepository.Get(id).AsEngineDataConnection();
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, UseCase = UseCase.AddEngineDataConnection,
            AuditServiceLog = true)]
        public EngineDataConnection AddEngineDataConnection(EngineDataConnection item)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            // The request is copied onto a fresh DataConnection, with the entity cache passed
            // along to the conversion.
            DataConnection engineDataConnection = new DataConnection();
            EngineDataConnection.From(item, engineDataConnection, _repositoryEntityCache);

            // Disable security check (System Admin) because data connection property should be able to set regardless of identity
            using (_privileges.DisableSecurity())
            {
                // Duplicate names are not allowed so check for an existing data connection with the same name
                DataConnection existent = _dataConnectionRepository.GetOrDefault(x => x.Name == item.qName);
                if (existent != null)
                {
                    throw new ValidationFailedException(() => "Uniqueness constraint violation");
                }
            }

            // Identify runs only after the name check passes, so a rejected request reaches
            // neither Identify nor the repository's Add.
            engineDataConnection.Identify();
            engineDataConnection = _dataConnectionRepository.Add(engineDataConnection);
            // The request's name and a message built from the stored connection are placed in the
            // user context's AdditionalInfo under the X-Garvovex keys.
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = item.qName;
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                string.Format(CultureInfo.InvariantCulture,
                    "Engine Data connection with name '{0}' added", engineDataConnection.Name);
            return engineDataConnection.AsEngineDataConnection();
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, UseCase = UseCase.UpdateEngineDataConnection,
            AuditServiceLog = true)]
        public EngineDataConnection UpdateEngineDataConnection(EngineDataConnection item, Guid id)
        {
            if (!_userContext.EngineApiAccessAllowed)
            {
                throw new SecurityException(() => "Engine API not available for calling service");
            }

            // The request is converted into a new DataConnection, which the repository's Update
            // receives; the stored result is converted back for the reply.
            DataConnection engineDataConnection = new DataConnection();
            EngineDataConnection.From(item, engineDataConnection, _repositoryEntityCache);

            engineDataConnection = _dataConnectionRepository.Update(engineDataConnection);
            _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = id.ToString();
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = item.qName;
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                string.Format(CultureInfo.InvariantCulture,
                    "Engine Data connection with id '{0}' and name '{1}' was updated", id, engineDataConnection.Name);
            return engineDataConnection.AsEngineDataConnection();
        }

        [RESTMethodLogging(Service = GarvovexService.Repository)]
        public bool EngineAllowUpdate(EngineDataConnection item)
        {
            if (item == null)
            {
                throw new ValidationFailedException(
                    () => QRS.repository_core_repository_common_modelrepository_identify_item_is_null);
            }

            // When no connection has the request's ID, the update is judged like a new object:
            // CheckAction fills in a missing owner and evaluates the Update action.
            DataConnection existing = _dataConnectionRepository.GetOrDefault(item.qID);
            if (existing == null)
            {
                return CheckAction(item, SecurityActions.Update);
            }

            // For an existing connection, both states must pass: the user needs Update access to
            // the stored connection and to the requested version. The requested copy takes the
            // stored owner, so the owner the rules see cannot be changed through the request.
            bool canWriteExisting = _securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(),
                _userContext.Environment(), existing, SecurityActions.Update);
            if (canWriteExisting)
            {
                DataConnection updated = new DataConnection();
                EngineDataConnection.From(item, updated, _repositoryEntityCache);
                updated.Owner = existing.Owner;

                return _securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(), _userContext.Environment(),
                    updated, SecurityActions.Update);
            }

            // Without Update access to the stored connection, the answer is false whatever the
            // request contains.
            return false;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository)]
        public bool EngineAllowCreate(EngineDataConnection item)
        {
            // Create is checked the same way as an update of an unknown connection, differing only
            // in the action passed.
            return CheckAction(item, SecurityActions.Create);
        }

        /// <summary>
        /// Shared by both Allow methods. For example, a request with no owner from a signed-in user
        /// is evaluated as owned by that user. The same request from an anonymous user returns
        /// false without consulting the rule engine.
        /// </summary>
        private bool CheckAction( EngineDataConnection item, SecurityActions action )
        {
            if (item == null)
            {
                throw new ValidationFailedException(
                    () => QRS.repository_core_repository_common_modelrepository_identify_item_is_null);
            }

            DataConnection engineDataConnection = new DataConnection();
            EngineDataConnection.From(item, engineDataConnection, _repositoryEntityCache);

            if (engineDataConnection.Owner == null)
            {
                User user = _userContext.CurrentUser();

                if (user.IsAnonymous())
                {
                    return false;
                }
            
                engineDataConnection.Owner = user;
            }

            return _securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(), _userContext.Environment(), engineDataConnection, action);
        }
    }
}
