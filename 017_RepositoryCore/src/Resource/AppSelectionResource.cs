/*
 * Deletes every app matched by a selection and an optional filter, using one engine connection
 * opened for the calling user. Each app is checked against the security filter first. Forbidden
 * apps are skipped and remembered as an error, while allowed ones are deleted in the engine one at
 * a time, waiting for each. After the loop, the last recorded error, if any, is rethrown and
 * translated into the repository's engine exception types.
 */
using System;
using System.Globalization;
using System.Runtime.Remoting;
using System.Security;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Tasks;
using Repository.Core.Engine;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    using System.Collections.Generic;

    internal class AppSelectionResource : IAppSelectionResource
    {
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly IModelRepository<App> _appRepository;
        private readonly ISecurityFilter _securityFilter;
        private readonly IEngineSDKFactory _engineFactory;
        private readonly IUserContext _userContext;

        public AppSelectionResource(IExpressionBuilder expressionBuilder, IModelRepository<App> appRepository,
            ISecurityFilter securityFilter, IEngineSDKFactory engineFactory,
            IUserContext userContext)
        {
            _expressionBuilder = expressionBuilder;
            _appRepository = appRepository;
            _securityFilter = securityFilter;
            _engineFactory = engineFactory;
            _userContext = userContext;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, AuditSecurityLog = true,
            SecurityClassType = SecurityClass.Qrs, UseCase = UseCase.DeleteBySelectionApp)]
        public void DeleteBySelection(Guid id, string filter = null)
        {
            // A null filter is passed through unchanged, so the expression builder decides what it
            // matches.
            var expression = _expressionBuilder.FromFilter<App>(filter);
            IEnumerable<App> apps = _appRepository.GetAllBySelection(id, expression);
            try
            {
                Exception exception = null;
                // One engine connection is shared by all deletions and disposed after the loop,
                // before any recorded error is rethrown.
                using (var engineSDK = _engineFactory.CreateAsUser(_userContext))
                {
                    foreach (var app in apps)
                    {
                        if (!_securityFilter.AllowDelete(app))
                        {
                            // The loop continues past a forbidden app, so later apps can still be
                            // deleted. Only the latest error survives, because each failure
                            // overwrites this variable.
                            exception = new SecurityException("delete forbidden: app " + app.ID);
                        }
                        else
                        {
                            // The audit keys are overwritten for each deleted app, so after a
                            // multi-app delete they describe the last one.
                            if (_userContext.AdditionalInfo != null)
                            {
                                _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = app.Name;
                                _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = app.ID.ToString();
                                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture,
                                    "App with id '{0}' and name '{1}' was deleted by selection of user '{2}\\{3}'", app.ID, app.Name, _userContext.CurrentRealUser().UserId, _userContext.CurrentRealUser().UserDirectory);
                            }

                            // Wait makes the deletions sequential. A false engine result becomes a
                            // ServerException that the Catch captures, rather than one that stops
                            // the loop.
                            engineSDK.DeleteAppAsync(app.ID.ToString())
                                .Then(result =>
                                {
                                    if (!result)
                                    {
                                        throw new ServerException("Engine delete returned false");
                                    }
                                })
                                .Catch<Exception>(ex => { exception = ex; })
                                .Wait();
                        }
                    }
                }
                if (exception != null)
                {
                    throw exception;
                }
            }
            catch (Exception ex)
            {
                // A failure wrapped by Wait is unwrapped to its inner exception before
                // translation.
                if (ex is AggregateException)
                    ex = ex.InnerException;

                throw EngineExceptionTranslation.TranslateException(ex);
            }
        }
    }
}
