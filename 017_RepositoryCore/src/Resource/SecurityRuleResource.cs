/*
 * Backs the security rule dialog: it lists rule-usable attributes and their values for a resource
 * type, validates and backtracks rule text, and counts per user how many resources in a selection
 * grant each requested action. The rest delegates to the support or management resource. Attribute
 * lookups first resolve the type name through ModelRegistry and return an empty list if that
 * fails. Parser and lexer failures during backtracking become BacktrackErrorException carrying
 * position data for the dialog. GetUserActions shares one output dictionary across all resources,
 * so users found early keep accumulating counts while later resources are evaluated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Web;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.RuleParsing.Parsetree;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Comparers;
using Repository.Domain.Model.Extensions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;
using Piglet.Lexer;
using Piglet.Parser;
using Garvovex.RulesEngine.RuleParsing;

namespace Repository.Core.Resource
{
	/// <summary>
	/// The SecurityRuleResource contains all methods that are relevant for the context within the security rule dialog.
	/// </summary>
	internal class SecurityRuleResource : ISecurityRuleResource
	{
		private readonly IRepositoryFactoryFacade				_repositoryFactory;
		private readonly IRuleAttributeHelper					_ruleAttributeHelper;
		private readonly IRuleParser							_ruleParser;
		private readonly ISecurityRuleEngine					_securityRuleEngine;
		private readonly IExpressionBuilder						_expressionBuilder;
		private readonly IUserContext							_userContext;
		private readonly IRuleEngineBacktracker					_ruleEngineBacktracker;
		private readonly IRulesEngineUtil						_rulesEngineUtil;
		private readonly ISecurityRuleResourceSupport			_securityRuleResourceSupport;
		private readonly IInternalManagementResource			_internalManagementResource;
		/// <summary>
		/// Invoked once per GetUserActions call, only when node config enables rules engine object
		/// caching; otherwise a null fetcher is passed to the rule engine.
		/// </summary>
		private readonly Func<ICachingResourceObjectFetcher>	_cachingResourceObjectFetcherProvider;
		private readonly INodeConfig							_nodeConfig;

		/// <summary>
		/// Constructor.
		/// </summary>
		public SecurityRuleResource(IRepositoryFactoryFacade repositoryFactory, IRuleAttributeHelper ruleAttributeHelper, IRuleParser ruleParser, ISecurityRuleEngine securityRuleEngine, IExpressionBuilder expressionBuilder, IUserContext userContext, IRuleEngineBacktracker ruleEngineBacktracker, IRulesEngineUtil rulesEngineUtil, ISecurityRuleResourceSupport securityRuleResourceSupport, IInternalManagementResource internalManagementResource, Func<ICachingResourceObjectFetcher> cachingResourceObjectFetcherProvider, INodeConfig nodeConfig)
		{
			_repositoryFactory               = repositoryFactory;
			_ruleAttributeHelper             = ruleAttributeHelper;
			_ruleParser                      = ruleParser;
			_securityRuleEngine              = securityRuleEngine;
			_expressionBuilder               = expressionBuilder;
			_userContext                     = userContext;
			_ruleEngineBacktracker           = ruleEngineBacktracker;
			_rulesEngineUtil                 = rulesEngineUtil;
			_securityRuleResourceSupport     = securityRuleResourceSupport;
			_internalManagementResource      = internalManagementResource;
			_cachingResourceObjectFetcherProvider = cachingResourceObjectFetcherProvider;
			_nodeConfig                      = nodeConfig;
		}

		/// <summary>
		/// Returns a list of accessible attribute names for the provided resource, that could be used in a security rule.
		/// </summary>
		/// <param name="resourceType">The resource type.</param>
		public List<string> GetAccessibleAttributes(string resourceType)
		{
			Type type;
			try
			{
				// Any exception while resolving the name, such as an unknown type, yields an empty
				// list instead of an error.
				type = ModelRegistry.GetModelInterfaceType(resourceType);
			}
			catch (Exception)
			{
				return new List<string>();
			}
			// Sorted ascending with the default string comparer.
			return _ruleAttributeHelper.GetAccessibleAttributes(type, true).OrderBy(s => s).ToList();
		}

		/// <summary>
		/// Gets all attribute values of the requested resource type and with a distinct name.
		/// </summary>
		/// <param name="resourceType">Resource type to work with.</param>
		/// <param name="attribute">Attribute for which distinct values are searched.</param>
		/// <param name="filter">Filter for attribute values.</param>
		/// <param name="limit">Limit the size of the returned element.</param>
		/// <param name="selection">Optional selection to filter</param>
		/// <returns>List of distinct attribute values.</returns>
		public List<string> GetAttributeValues(string resourceType, string attribute, string filter, int limit = -1, Guid selection = default(Guid))
		{
			Type type;
			try
			{
				type = ModelRegistry.GetModelInterfaceType(resourceType);
			}
			catch (Exception)
			{
				return new List<string>();
			}

			// Exact (non-contains) matches come first; OrderBy is deferred, so each Take or ToList
			// below enumerates and sorts again.
			var exactMatchedAttributeValues = _ruleAttributeHelper.GetDistinctAttributeValues(type, attribute, filter, contains: false, selection: selection).OrderBy(s => s);

			// If exact matches alone fill the limit, the contains query is skipped; e.g. limit 10
			// with 12 exact matches returns the first 10 sorted exact values.
			if (limit > 0 && exactMatchedAttributeValues.Take(limit).ToList().Count() >= limit)
				return exactMatchedAttributeValues.Take(limit).ToList();

			// With an empty filter only exact matches are returned, even when fewer than the
			// limit.
			if (filter.Length <= 0)
				return exactMatchedAttributeValues.ToList();

			if (limit > 0)
			{
				var fuzzyMatchedAttributeValues = _ruleAttributeHelper.GetDistinctAttributeValues(type, attribute, filter, contains: true, selection: selection).OrderBy(s => s);

				// Union keeps exact matches first and appends contains matches not already
				// present, then cuts to the limit; e.g. limit 4, exact [a, b], contains [a, ab,
				// ba, bb] gives [a, b, ab, ba].
				return exactMatchedAttributeValues.Union(fuzzyMatchedAttributeValues.Take(limit)).Distinct().Take(limit).ToList();
			}

			// Without a limit, all exact matches are followed by every contains match not already
			// included.
			return exactMatchedAttributeValues.Union(_ruleAttributeHelper.GetDistinctAttributeValues(type, attribute, filter, contains: true, selection: selection).OrderBy(s => s)).Distinct().ToList();
		}

		/// <summary>
		/// Returns referenced user roles (in a case-insensitive manner) in security rules in descending order.
		/// </summary>
		[RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
		public List<string> GetReferencedUserRoles()
		{
			// Sorted ascending with the default string comparer.
			return _rulesEngineUtil.GetReferencedUserRoles().OrderBy(s => s).ToList();
		}

		/// <summary>
		/// Validates and backtracks a security rule.
		/// </summary>
		public global::Repository.Domain.Model.BacktrackedRule GetParseTree(string rule)
		{
			global::Repository.Domain.Model.BacktrackedRule backtrackedRule;

			try
			{
				var ruleParseTree = _ruleParser.Parse(rule);

				// The rule is parsed first, and the resulting tree is backtracked and converted to
				// the domain model.
				backtrackedRule = _ruleEngineBacktracker.Backtrack(ruleParseTree).Convert();
			}
			catch (RuleParseTreeLikePatternException ex)
			{
				var backtrackError = new BacktrackError
				{
					Error       = ex.Message,
					Found       = "like [EXPRESSION]",
					Expected    = new[] { "like [CONSTANT]" },
					LineNumber  = 1,
					RowNumber   = 1
				};
				// The catch clauses run from the specific parser exceptions to the general
				// Exception; C# rejects a base type catch placed before a derived one.
				throw new BacktrackErrorException(() => ex.Message, ex, backtrackError);
			}
			catch (RuleParseTreeMatchesPatternException ex)
			{
				var backtrackError = new BacktrackError
				{
					Error       = ex.Message,
					Found       = "matches [EXPRESSION]",
					Expected    = new[] { "matches [CONSTANT]" },
					LineNumber  = 1,
					RowNumber   = 1
				};
				throw new BacktrackErrorException(() => ex.Message, ex, backtrackError);
			}
			catch (RuleParseTreeResourceBothLeftAndRightException ex)
			{
				var backtrackError = new BacktrackError
				{
					Error       = ex.Message,
					Found       = "resource",
					Expected    = new[] { "user/node" },
					LineNumber  = 1,
					RowNumber   = 1
				};
				throw new BacktrackErrorException(() => ex.Message, ex, backtrackError);
			}
			catch (LexerException ex)
			{
				// The row is the length of the lexer's current line contents, pointing at the end
				// of the text read when the illegal character was met.
				throw new BacktrackErrorException(() => ex.Message, ex, new BacktrackError
				{
					Error       = "Illegal character",
					LineNumber  = ex.LineNumber,
					RowNumber   = ex.LineContents.Length
				});
			}
			catch (ParseException ex)
			{
				// Parse errors report the last lexeme and the expected tokens taken from the lexer
				// state at failure.
				throw new BacktrackErrorException(() => ex.Message, ex, new BacktrackError
				{
					Error       = "Parse error",
					Found       = ex.LexerState.LastLexeme,
					Expected    = ex.ExpectedTokens,
					LineNumber  = ex.LexerState.CurrentLineNumber,
					RowNumber   = ex.LexerState.CurrentLine.Length
				});
			}
			catch (Exception)
			{
				// Any other failure is not thrown but returned with Backtracked = false, so
				// callers must check that flag.
				backtrackedRule = new global::Repository.Domain.Model.BacktrackedRule { Message = "Rule cannot be backtracked", Backtracked = false };
			}

			return backtrackedRule;
		}
		
		/// <summary>
		/// Gets user input rule actions.
		/// </summary>
		[RESTMethodLogging(
			Service = GarvovexService.Repository,
			UseCase = UseCase.GetUserActions,
			SecurityClassType = SecurityClass.Rule,
			AuditSecurityLog = true)]
		public List<UserSecurityActions> GetUserActions(UserInput input, bool appendprivileges = false)
		{
			// The repository is dynamic, so GetAllBySelection is bound at runtime for the resolved
			// model type and its results are cast to IRepositoryObject.
			Type resourceType  = ModelRegistry.GetModelInterfaceType(input.Type);
			dynamic repository = _repositoryFactory.GetModelRepository(resourceType);

			IEnumerable<IRepositoryObject> resources = Enumerable.Cast<IRepositoryObject>(repository.GetAllBySelection(input.SelectionSetID));

			// The requested bitmask is split into single actions; each user's rights mask is
			// tested against each of them below.
			var actions                                                   = SecurityActionHelper.BitmaskToActions(input.Actions).ToArray();
			// Users are keyed with an ID-based comparer, so different User instances for the same
			// ID share one entry.
			Dictionary<User, Dictionary<SecurityActions, int>> output     = new Dictionary<User, Dictionary<SecurityActions, int>>(IDObjectEqualityComparer.Instance);
			System.Linq.Expressions.Expression<Func<User, bool>> e       = null;
			
			// An optional filter becomes a user predicate using lowercase comparison; when null,
			// all users are fetched.
			if (!string.IsNullOrEmpty(input.UserFilter))
				e = (System.Linq.Expressions.Expression<Func<User, bool>>)ExpressionBuilder.ToLambda<User>(_expressionBuilder.FromFilter<User>(input.UserFilter, CaseComparator.Lower));

			// The full-name order decides which users are evaluated first and so which users fill
			// the limit.
			List<User> userList = _repositoryFactory.GetModelRepository<User>().GetAll(e, appendprivileges, uint.MaxValue).OrderBy(f => f.FullName()).ToList();

			// A limit of zero or less means no limit.
			if (input.Limit <= 0)
				input.Limit = Int32.MaxValue;

			var cachingResourceObjectFetcher = _nodeConfig.RulesEngineObjectCaching ? _cachingResourceObjectFetcherProvider() : null;

			foreach (IRepositoryObject resource in resources)
			{
				IEnumerable<Tuple<User, long>> combinedRights;
				// Once the limit is reached, only users already in the output are evaluated for
				// the remaining resources, and no caching fetcher is passed.
				if (output.Count >= input.Limit)
				{
					combinedRights = _securityRuleEngine.GetUserRights(output.Keys, resource, resourceType, input.Actions, null);
				}
				else
				{
					List<Tuple<User, long>> resourceRights = new List<Tuple<User, long>>();
				
					// Only users not yet in the output are evaluated, one at a time, for this
					// resource.
					foreach (User user in userList.Where(f => output.Keys.All(x => x.UserId != f.UserId)))
					{
						resourceRights.AddRange(_securityRuleEngine.GetUserRights(new[] {user}, resource, resourceType, input.Actions, cachingResourceObjectFetcher));
						
						// Add required data for auditing.
						if (_userContext.AdditionalInfo != null)
						{
							var actionNames = string.Format(CultureInfo.InvariantCulture, string.Join(", ", input.Actions.ToString(CultureInfo.InvariantCulture)));
							// Each user overwrites the same key, so after the loop it describes
							// the last evaluated user.
							_userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = $"User input actions for user with id '{user.ID}' and name '{user.Name}' was '{actionNames}'";
						}
					
						// Counts returned tuples plus users already collected; e.g. limit 3 with 1
						// user in output stops after 2 tuples are returned.
						if (resourceRights.Count + output.Count >= input.Limit)
							break;
					}

					// Users already collected are also evaluated against this resource so their
					// counts keep growing.
					resourceRights.AddRange(_securityRuleEngine.GetUserRights(output.Keys, resource, resourceType, input.Actions, cachingResourceObjectFetcher));

					combinedRights = resourceRights;
				}
				
				foreach (Tuple<User, long> rights in combinedRights)
				{
					// Initializes the user in the dictionary, since the user is an participant in the security rule.
					if (!output.TryGetValue(rights.Item1, out var countDict))
					{
						countDict       = new Dictionary<SecurityActions, int>();
						output[rights.Item1] = countDict;
					}
					
					foreach (var requestedAction in actions)
					{
						// Skips actions absent from the user's mask; e.g. mask 5 with requested
						// actions 1, 2 and 4 increments only 1 and 4.
						if ((rights.Item2 & (long)requestedAction) == 0)
							continue;

						// Increments the number of resources for the user and action.
						if (countDict.ContainsKey(requestedAction))
						{
							countDict[requestedAction]++;
						}
						else
						{
							countDict[requestedAction] = 1;
						}
					}
				}
			}

			// Each user's counts map actions to the number of evaluated resources granting them;
			// the list is ordered by full name.
			return output.Select(f => new UserSecurityActions { User = f.Key, ActionCounts = f.Value }).OrderBy(f => f.User.FullName()).ToList();
		}

		/// <summary>
		/// Gets the allowed desiredResources.
		/// </summary>
		/// <param name="desiredResources">The desired resources.</param>
		[RESTMethodLogging(
			Service = GarvovexService.Repository,
			UseCase = UseCase.GetUserActions,
			SecurityClassType = SecurityClass.Rule,
			AuditSecurityLog = true)]
		public List<string> GetAllowedResources(string[] desiredResources)
		{
			// Filtering of the requested resource names is done entirely by the support resource.
			return _securityRuleResourceSupport.GetAllowedResources(desiredResources);
		}

		/// <summary>
		/// Reset Memory and DB cache
		/// </summary>
		public void ResetCache()
		{
			// Invalidates every cache type through the internal management resource.
			_internalManagementResource.InvalidateCache(CacheType.All);
		}

		/// <summary>
		/// Evaluates security rules.
		/// </summary>
		/// <param name="evaluationRequest">Request object</param>
		[RESTMethodLogging(
			Service = GarvovexService.Repository,
			UseCase = UseCase.EvaluateSecurityRule,
			SecurityClassType = SecurityClass.Rule,
			AuditSecurityLog = true)]
		public List<SecurityRuleEvaluationResponseItem> Evaluate(SecurityRuleEvaluationRequest evaluationRequest, bool useContext = false)
		{
			// Evaluation, including how useContext is applied, is done by the support resource.
			return _securityRuleResourceSupport.Evaluate(evaluationRequest, useContext);
		}

		/// <summary>
		/// Evaluates security rules using resource IDs.
		/// </summary>
		/// <param name="evaluationByIdRequest">Request object containing resource IDs.</param>
		/// <param name="useContext"></param>
		public List<SecurityRuleEvaluationByIdResponseItem> EvaluateById(SecurityRuleEvaluationByIdRequest evaluationByIdRequest, bool useContext = false)
		{
			// Evaluation by resource ID is done by the support resource, passing useContext
			// through unchanged.
			return _securityRuleResourceSupport.EvaluateById(evaluationByIdRequest, useContext);
		}
	}
}
