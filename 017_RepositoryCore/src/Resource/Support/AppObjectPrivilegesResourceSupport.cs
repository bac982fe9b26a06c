/*
 * Reports which resource types the current user may create in one app. For each type it builds a
 * placeholder resource and asks the security rule engine to evaluate the Create action on it. Both
 * public methods first load the app from the app repository, and log and rethrow any failure to
 * load it. GetPrivileges covers only app-object types and uses no cache. GetEnginePrivileges also
 * covers data-connection types and stores its list in the security filter result cache, keyed by
 * app and by a user-and-environment context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Logging;
using Repository.Core.Logging;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource.Support
{
    public class AppObjectPrivilegesResourceSupport : IAppObjectPrivilegesResourceSupport
    {
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly IUserContext _userContext;
        private readonly IModelRepository<App> _appResource;
        private readonly IQSLog _log;
        private readonly ISecurityFilterResultCache _securityFilterResultCache;

        /// <summary>
        /// Each entry becomes one placeholder app object tied to the loaded app, so each method
        /// yields one privileges entry per type here, seven in all.
        /// </summary>
        private readonly string[] _appObjectTypes = { "sheet", "bookmark", "snapshot", "story", "dimension", "measure", "masterobject" };
        /// <summary>
        /// Each entry becomes a placeholder data connection whose reported resource name has
        /// "connection" appended, so "odbc" is reported as "odbcconnection".
        /// </summary>
        private readonly string[] _dataConnectionTypes = { "folder", "oledb", "odbc", "internet", "custom" };
        
        public AppObjectPrivilegesResourceSupport(ISecurityRuleEngine securityRuleEngine, IUserContext userContext, IModelRepository<App> appResource, IQSLogManager logManager, ISecurityFilterResultCache securityFilterResult)
        {
            _securityRuleEngine = securityRuleEngine;
            _userContext = userContext;
            _appResource = appResource;
            _log = logManager.GetLogger(Facility.System, GetType());
            _securityFilterResultCache = securityFilterResult;
        }

        /// <summary>
        /// Yields one entry per app-object type, naming the type and whether Create is allowed on a
        /// placeholder object of that type in this app; the cache is neither read nor written here.
        /// </summary>
        public IEnumerable<ResourcePrivileges> GetPrivileges(Guid appId)
        {
            App app;
            try
            {
                app = _appResource.Get(appId);
            }
            catch (Exception ex)
            {
                _log.Error(new QrsLogData(_userContext), "Error when getting app for privileges evaluation.", ex);
                throw;
            }

            //Create the app-objects based on app object type above
            var appObjects = _appObjectTypes.Select(type => new AppObject {App = app, ObjectType = type});

            try
            {
                return appObjects.Select(appObject => new ResourcePrivileges
                {
                    Resource = appObject.ObjectType,
                    CanCreate = _securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(), _userContext.Environment(), appObject, SecurityActions.Create, true)
                });
            }
            catch (Exception ex)
            {
                _log.Error(new QrsLogData(_userContext), $"Error when evaluating access for app {appId}", ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the cached list for this app and context when one exists, otherwise twelve
        /// entries: seven app-object types followed by five connection types. The cache is written
        /// only after every entry has been evaluated, so a failing evaluation leaves nothing
        /// cached.
        /// </summary>
        public IEnumerable<EngineResourcePrivileges> GetEnginePrivileges(Guid appId)
        {
            App app;
            try
            {
                app = _appResource.Get(appId);
            }
            catch (Exception ex)
            {
                _log.Error(new QrsLogData(_userContext), "Error when getting app for privileges evaluation.", ex);
                throw;
            }

            var user = _userContext.CurrentUser();
            var environment = _userContext.Environment();

            //Check cache
            var context = _securityFilterResultCache.GetContext(user.ID, environment.Key());
            var engineResourcePrivileges =
                _securityFilterResultCache.GetEngineResourcePrivileges(app.ID, context);

            //If not found, evaluate access
            if (engineResourcePrivileges != null)
                return engineResourcePrivileges;
            // A null result from the cache means a miss, and only then is a fresh list built and
            // evaluated.
            engineResourcePrivileges = new List<EngineResourcePrivileges>();

            //Create the REST resource objects based on engine resource object type above
            var appObjects = _appObjectTypes.Select(type => new AppObject {App = app, ObjectType = type});
            var dataConnections = _dataConnectionTypes.Select(type => new DataConnection{Type = type});

            try
            {
                //Evaluate privileges for app-objects
                var appObjectsParameters = new SecurityRuleEngineParameters(user, typeof(AppObject), environment);
                // One parameters object is shared by all app-object evaluations, and its Resource
                // is replaced before each call. AddRange pulls the sequence one element at a time,
                // so each assignment is used by its own evaluation before the next one overwrites
                // it.
                engineResourcePrivileges.AddRange(appObjects.Select(appObject =>
                {
                    appObjectsParameters.Resource = appObject;
                    return new EngineResourcePrivileges
                    {
                        Resource = appObject.ObjectType,
                        CanCreate = _securityRuleEngine.EvaluateAccess(appObjectsParameters, SecurityActions.Create, true)
                    };
                }));

                //Evaluate privileges for data connections
                var dataConnectionParameters = new SecurityRuleEngineParameters(user, typeof(DataConnection), environment);
                // Data connections get their own parameters object typed for DataConnection, and
                // it is reused in the same way.
                engineResourcePrivileges.AddRange(dataConnections.Select(dataConnection =>
                {
                    dataConnectionParameters.Resource = dataConnection;
                    return new EngineResourcePrivileges
                    {
                        Resource = dataConnection.Type + "connection",
                        CanCreate = _securityRuleEngine.EvaluateAccess(dataConnectionParameters, SecurityActions.Create, true)
                    };
                }));

                //Save the result
                _securityFilterResultCache.CacheEngineResourcePrivileges(app.ID, context, engineResourcePrivileges);
                return engineResourcePrivileges;

            }
            catch (Exception ex)
            {
                _log.Error(new QrsLogData(_userContext), $"Error when evaluating access for app {appId}", ex);
                throw;
            }
        }
    }
}
