/*
 * Updates selections and bulk-deletes the apps or licenses picked by a selection id plus an
 * optional filter. Filter strings become expressions with lower-case comparison. Apps are deleted
 * one by one through a single engine session created as the current user. Per-app errors are
 * collected, and after the loop the last one is rethrown through engine exception translation.
 * Licenses are deleted one by one through the license vault, which receives the user context.
 */
using Repository.Core.Engine;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Licensing;
using Repository.Core.Logging;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Logging;
using Repository.Localization;
using System;
using System.Globalization;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System.Linq.Expressions;
using System.Runtime.Remoting;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Resource
{
    internal class SelectionResource : ISelectionResource
    {
        private readonly IModelRepository<Selection> _selectionRepository;
        private readonly IModelRepository<App> _appRepository;
        private readonly ILicenseVault _licenseVault;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly ISecurityFilter _securityFilter;
        private readonly IUserContext _userContext;
        private readonly IEngineSDKFactory _engineFactory;

        public SelectionResource(IModelRepository<Selection> selectionRepository,
            IModelRepository<App> appRepository,
            ILicenseVault licenseVault, IExpressionBuilder expressionBuilder, ISecurityFilter securityFilter,
            IUserContext userContext, IEngineSDKFactory engineFactory)
        {
            _selectionRepository = selectionRepository;
            _appRepository = appRepository;
            _licenseVault = licenseVault;
            _expressionBuilder = expressionBuilder;
            _securityFilter = securityFilter;
            _userContext = userContext;
            _engineFactory = engineFactory;
        }

        public Selection Update(Selection item, Guid id, bool appendPrivileges)
        {
            // The id is checked against the item before the repository identifies and updates it.
            ResourceInputValidation.ValidateUpdate(id, item);
            _selectionRepository.Identify(item);
            return _selectionRepository.Update(item, appendPrivileges);
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, UseCase = UseCase.ExecuteSelection, AuditSecurityLog = true, SecurityClassType = SecurityClass.Selection)]
        public void DeleteAppsBySelection(Guid id, string filter = null)
        {
            var expression = _expressionBuilder.FromFilter<App>(filter, CaseComparator.Lower);
            var entities = _appRepository.GetAllBySelection(id, expression, false);
            try
            {
                Exception e = null;
                // One engine session serves every app in the selection and is disposed when the
                // loop ends.
                using (var engine = _engineFactory.CreateAsUser(_userContext))
                {
                    foreach (var entity in entities)
                    {
                        // A forbidden app does not stop the loop; later apps are still deleted. e
                        // keeps only the most recent error, so earlier ones are overwritten.
                        if (!_securityFilter.AllowDelete(entity))
                        {
                            e = new SecurityException(() => "Delete forbidden: app " + entity.ID);
                        }
                        else
                        {
                            // These keys are overwritten for each app, so after the loop they
                            // describe the last app that reached this branch.
                            if (_userContext.AdditionalInfo != null)
                            {
                                // Object Name
                                _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = entity.Name;

                                // Object Id
                                _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = entity.ID.ToString();

                                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "App with id '{0}' and name '{1}' was deleted by selection of user '{2}\\{3}'", entity.ID, entity.Name, _userContext.CurrentRealUser().UserId, _userContext.CurrentRealUser().UserDirectory);
                            }

                            // Wait blocks per app, so deletions run one at a time. A false result
                            // becomes a ServerException, and Catch stores it in e instead of
                            // letting it escape.
                            engine.DeleteAppAsync(entity.ID.ToString())
                                .Then(result => { if (!result) throw new ServerException("Engine delete returned false"); })
                                .Catch(ex => e = ex)
                                .Wait();
                        }
                    }
                }

                // Rethrows the last recorded error only after all apps were attempted; it is
                // caught just below.
                if (e != null)
                    throw e;
            }
            catch (Exception e)
            {
                // Unwraps one level, taking the aggregate's first inner exception.
                if (e is AggregateException)
                {
                    e = e.InnerException;
                }

                // Every failure, including the SecurityException built above, passes through
                // TranslateException before leaving this method.
                throw EngineExceptionTranslation.TranslateException(e);
            }

        }

        public void DeleteLicensesBySelection(Guid id, string filter = null)
        {
            var expression = _expressionBuilder.FromFilter<License>(filter, CaseComparator.Lower);
            var entities = _licenseVault.GetAllBySelection(id, expression, _userContext);
            // There is no per-item collection here: the first failing Delete stops the remaining
            // deletions.
            foreach (var entity in entities)
            {
                _licenseVault.Delete(entity, _userContext);
            }
        }
    }

}
