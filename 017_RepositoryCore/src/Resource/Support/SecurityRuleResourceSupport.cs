/*
 * Answers which resources and privileges the current user may access by delegating to the security
 * rule engine. GetAllowedResources filters resource names and records a summary in the user
 * context's AdditionalInfo. Evaluate and EvaluateById first reject duplicate IDs. When useContext
 * is false, they run their inner work with the environment's Context cleared and then restore it
 * afterwards. Evaluate builds a transient object for each request item and asks the engine for
 * that object's rights. EvaluateById groups the IDs by model type, loads the models through a
 * repository and converts the privileges reported on each loaded model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Util;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Util;

namespace Repository.Core.Resource.Support
{
    public class SecurityRuleResourceSupport : ISecurityRuleResourceSupport
    {
        private readonly IUserContext _userContext;
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IGenericRuleResourceObjectCreator _resourceObjectCreator;

        public SecurityRuleResourceSupport(IUserContext userContext, ISecurityRuleEngine securityRuleEngine, IGenericRuleResourceObjectCreator resourceObjectCreator, IRepositoryFactoryFacade repositoryFactory)
        {
            _userContext = userContext;
            _securityRuleEngine = securityRuleEngine;
            _resourceObjectCreator = resourceObjectCreator;
            _repositoryFactory = repositoryFactory;
        }

        public List<string> GetAllowedResources(string[] desiredResources)
        {
            // Each name is kept only if the engine grants transient-object access for it in the
            // current user context. The original request order is preserved.
            var allowedResources = desiredResources
                .Where(f => _securityRuleEngine.EvaluateTransientObjectAccess(_userContext, f))
                .ToList();

            if (_userContext.AdditionalInfo != null)
            {
                // The lazy pattern, applied once per name, removes everything up to and including
                // the first underscore. For example, "abc_def_ghi" becomes "def_ghi", and a name
                // without an underscore stays unchanged.
                var prefixPattern = new Regex($"^.*?_", RegexOptions.Compiled);
                var allowedResourcesParsed = string.Join(", ", allowedResources.Select(x => prefixPattern.Replace(x, string.Empty, 1)));
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = $"Allowed resources for user in the given context are '{allowedResourcesParsed}'".AsInvariant();
            }
            
            return allowedResources;
        }

        public List<SecurityRuleEvaluationResponseItem> Evaluate(SecurityRuleEvaluationRequest evaluationRequest, bool useContext)
        {
            // Validation happens before the Context is touched, so duplicates are rejected
            // whatever the value of useContext.
            ValidateUniqueEvaluationIds(evaluationRequest.Resources);

            if (!useContext)
            {
                return RunWithNoSecurityContext(_userContext, () => InnerEvaluate(evaluationRequest));
            }

            return InnerEvaluate(evaluationRequest);
        }

        public List<SecurityRuleEvaluationByIdResponseItem> EvaluateById(SecurityRuleEvaluationByIdRequest evaluationByIdRequest, bool useContext)
        {
            ValidateUniqueResourceIds(evaluationByIdRequest.Resources);

            if (!useContext)
            {
                return RunWithNoSecurityContext(_userContext, () => InnerEvaluateById(evaluationByIdRequest));
            }

            return InnerEvaluateById(evaluationByIdRequest);
        }

        private List<SecurityRuleEvaluationResponseItem> InnerEvaluate(SecurityRuleEvaluationRequest evaluationRequest)
        {
            var response = new List<SecurityRuleEvaluationResponseItem>();

            // The requested privileges are folded into one bitmask, which is used for every
            // resource in the loop.
            var privileges = SecurityActionHelper.ActionsToLong(evaluationRequest.Privileges);

            foreach (var resource in evaluationRequest.Resources)
            {
                var responseItem = new SecurityRuleEvaluationResponseItem
                {
                    EvaluationId = resource.EvaluationId,
                    ResourceType = resource.ResourceType
                };

                // The creator also reports the resource type through the out parameter, and the
                // engine call below needs that type.
                var genericObject = _resourceObjectCreator.CreateResource(resource, typeof(AllowedSecurityActionsAttribute), privileges, out var resourceType);

                var evaluatedRights = _securityRuleEngine.GetObjectRights(
                    genericObject,
                    resourceType,
                    _userContext.CurrentUser(),
                    _userContext.Environment(),
                    false,
                    SecurityActionHelper.ActionsToLong(evaluationRequest.Privileges.ToList()),
                    true,
                    null);

                // The engine returns a bitmask of granted rights, which is turned back into the
                // action list for the response.
                responseItem.Privileges = SecurityActionHelper.BitmaskToActions(evaluatedRights).ToArray();

                response.Add(responseItem);
            }

            return response;
        }

        private List<SecurityRuleEvaluationByIdResponseItem> InnerEvaluateById(SecurityRuleEvaluationByIdRequest evaluationByIdRequest)
        {

            var privileges = SecurityActionHelper.ActionsToLong(evaluationByIdRequest.Privileges);
            var responseItems = new List<SecurityRuleEvaluationByIdResponseItem>();

            // Resources are grouped by model interface type so that each type needs only one
            // repository query. The key lookup runs while ToDictionary materialises the groups, so
            // a single unknown type rejects the whole request before any repository is queried.
            var resourcesByType = evaluationByIdRequest.Resources
                .GroupBy(x =>
                {
                    if (!ModelRegistry.TryGetModelInterfaceType(x.ResourceType, ModelKind.Rule, out var modelType))
                    {
                        throw BackendException.BadRequest(() => $"{x.ResourceType} is not a valid resource type".AsInvariant());
                    }
                    return modelType;
                })
                .ToDictionary(e => e.Key, e => e.ToList());

            foreach (var resources in resourcesByType)
            {
                var resourceTypeName = resources.Key.Name;
                // The repository is dynamic because its generic type is known only at runtime from
                // the group key.
                dynamic repository = _repositoryFactory.GetModelRepository(resources.Key);
                var models = repository.GetAllByIdList(resources.Value.Select(x => x.ResourceId).ToList(), true, privileges);
                // Cast throws if a returned model is not an AbstractRepositoryRootObject.
                IEnumerable<AbstractRepositoryRootObject> abstractResources = Enumerable.Cast<AbstractRepositoryRootObject>(models);

                // Only models the repository actually returns get a response item, so a requested
                // ID that is not returned is simply absent from the list. Items follow group
                // order, not request order.
                responseItems.AddRange(abstractResources.Select(x => new SecurityRuleEvaluationByIdResponseItem
                {
                    ResourceId = x.ID,
                    ResourceType = resourceTypeName,
                    Privileges = PrivilegesToSecurityActions(x.Privileges)
                }));
            }

            return responseItems;
        }

        private static T RunWithNoSecurityContext<T>(IUserContext userContext, Func<T> action)
        {
            // The previous Context is restored in finally, so it is put back even when the action
            // throws.
            string prev = null;
            try
            {
                prev = userContext.Environment().Context;
                userContext.Environment().Context = null;
                return action.Invoke();
            }
            finally
            {
                userContext.Environment().Context = prev;
            }
        }

        private static void ValidateUniqueEvaluationIds(IEnumerable<GenericRuleResourceObject> resources)
        {
            var ids = new HashSet<Guid>();

            // HashSet.Add returns false on a repeat, and Any stops at the first one. For example,
            // the IDs A, B, A fail on the third item.
            if (resources.Any(requestItem =>
            {
                var id = requestItem.EvaluationId;
                return !ids.Add(id);
            }))
            {
                throw BackendException.BadRequest(() => "Duplicate evaluationId in request");
            }
        }

        /// <summary>
        /// This works like ValidateUniqueEvaluationIds, but on ResourceId.
        /// </summary>
        private static void ValidateUniqueResourceIds(IEnumerable<SecurityRuleEvaluationByIdObject> resources)
        {
            var ids = new HashSet<Guid>();

            if (resources.Any(requestItem =>
            {
                var id = requestItem.ResourceId;
                return !ids.Add(id);
            }))
            {
                throw BackendException.BadRequest(() => "Duplicate resourceId in request");
            }
        }

        private static SecurityActions[] PrivilegesToSecurityActions(string[] privileges)
        {
            var actions = new List<SecurityActions>();

            foreach (var privilege in privileges)
            {
                // Parsing ignores case. A privilege string on a loaded model that has no matching
                // SecurityActions value is reported as an internal server error, not as a bad
                // request.
                if (!Enum.TryParse<SecurityActions>(privilege, true, out var action))
                {
                    throw BackendException.InternalServerError(() => $"Unknown privilege {privilege} does not map to any security action.");
                }

                actions.Add(action);
            }

            return actions.ToArray();
        }
    }
}
