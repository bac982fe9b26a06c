/*
 * Works out, for a selection of repository objects of one model type, how many of those objects
 * grant each requested license action to each user. Objects are loaded through the repository
 * factory. Users are loaded once, optionally filtered, and sorted by user name. For each object,
 * the license rule engine returns each user's rights bitmask. A limit caps how many users enter
 * the result, and once it is reached later objects are evaluated only for users already collected.
 */
namespace Repository.Core.Resource
{
 using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using Garvovex.Sense.Common.Logging;
    using global::Repository.Core.Expressions;
    using global::Repository.Core.Security.RulesEngine;
    using global::Repository.Core.Security.UserManagement;
    using global::Repository.Core.Util;
    using global::Repository.Domain;
    using global::Repository.Domain.Exceptions;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Model.Comparers;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Util;

    internal class LicenseRuleResource : ILicenseRuleResource
    {
        private readonly ILicenseRuleEngine _licenseRuleEngine;

        private readonly IRepositoryFactoryFacade _repositoryFactory;

        private readonly IExpressionBuilder _expressionBuilder;

        private readonly IUserContext _userContext;

        public LicenseRuleResource(
            ILicenseRuleEngine licenseRuleEngine,
            IRepositoryFactoryFacade repositoryFactory,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext)
        {
            _licenseRuleEngine = licenseRuleEngine;
            _repositoryFactory = repositoryFactory;
            _expressionBuilder = expressionBuilder;
            _userContext = userContext;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, AuditSecurityLog = true, UseCase = UseCase.UserDryRunLicense, SecurityClassType = SecurityClass.Others)]
        public List<UserLicenseActions> GetUserActions(UserInput input, bool appendprivileges = false)
        {
            // The resolved interface type selects the repository and is also passed to the rule
            // engine for every object. The repository is dynamic, so GetAllBySelection is bound at
            // run time and its result is cast to IRepositoryObject.
            var objectType = ModelRegistry.GetModelInterfaceType(input.Type);
            dynamic repository = _repositoryFactory.GetModelRepository(objectType);
            IEnumerable<IRepositoryObject> licenseObjects = Enumerable.Cast<IRepositoryObject>(repository.GetAllBySelection(input.SelectionSetID));

            var outputUserActions = LicenseActionHelper.BitmaskToActions(input.Actions).ToArray();

            // Users are matched through IDObjectEqualityComparer. Each inner dictionary counts,
            // per action, how many objects grant that action.
            var output = new Dictionary<User, Dictionary<LicenseActions, int>>(IDObjectEqualityComparer.Instance);

            Expression<Func<User, bool>> userExpr = null;
            if (!string.IsNullOrEmpty(input.UserFilter))
            {
                userExpr = (Expression<Func<User, bool>>)ExpressionBuilder.ToLambda<User>(_expressionBuilder.FromFilter<User>(input.UserFilter, CaseComparator.Lower));
            }

            // This name ordering decides which users are taken first when the limit cuts the list
            // short.
            var allUsers = _repositoryFactory.GetModelRepository<User>().GetAll(userExpr, appendprivileges).OrderBy(f => f.UserName()).ToList();

            // A zero or negative limit means no limit, and the caller's input object itself is
            // changed.
            if (input.Limit <= 0)
            {
                input.Limit = int.MaxValue;
            }

            foreach (var repositoryObject in licenseObjects)
            {
                IEnumerable<Tuple<User, long>> userRightsSlice;
                // Once Limit users are held, only they are evaluated, so no new user can join.
                if (output.Count >= input.Limit)
                {
                    userRightsSlice = _licenseRuleEngine.GetUserRights(output.Keys, repositoryObject, objectType, input.Actions);
                }
                else
                {
                    var accessRightsList = new List<Tuple<User, long>>();
                    // New users are asked one at a time, stopping when gathered tuples plus held
                    // users reach the limit. Example with Limit 2 and an empty result: after A and
                    // B the sum is 2, so C is never asked.
                    foreach (var user in allUsers.Where(f => !output.Keys.Any(x => x.UserId == f.UserId)))
                    {
                        accessRightsList.AddRange(_licenseRuleEngine.GetUserRights(new[] { user }, repositoryObject, objectType, input.Actions));
                        if (accessRightsList.Count + output.Count >= input.Limit)
                        {
                            break;
                        }
                    }

                    // Users already collected are evaluated for this object too, so their counts
                    // keep growing across objects.
                    accessRightsList.AddRange(_licenseRuleEngine.GetUserRights(output.Keys, repositoryObject, objectType, input.Actions));
                    userRightsSlice = accessRightsList;
                }

                foreach (var accessRight in userRightsSlice)
                {
                    Dictionary<LicenseActions, int> innerDict;
                    // A user gets an entry even when no requested action matches, so such users
                    // still appear and count toward the limit.
                    if (!output.TryGetValue(accessRight.Item1, out innerDict))
                    {
                        innerDict = new Dictionary<LicenseActions, int>();
                        output[accessRight.Item1] = innerDict;
                    }

                    foreach (var action in outputUserActions)
                    {
                        if ((accessRight.Item2 & (long)action) != 0)
                        {
                            // bitmask matches the current action
                            if (innerDict.ContainsKey(action))
                            {
                                innerDict[action]++;
                            }
                            else
                            {
                                innerDict[action] = 1;
                            }
                        }
                    }
                }
            }

            if (_userContext.AdditionalInfo != null)
            {
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(
                    CultureInfo.InvariantCulture,
                    "User action for input, selection set id: '{0}', user filter: '{1}', category: '{2}'",
                    input.SelectionSetID,
                    input.UserFilter,
                    "License");
            }

            return output.Select(f => new UserLicenseActions { User = f.Key, ActionCounts = f.Value }).OrderBy(f => f.User.Name).ToList();
        }
    }
}
