/*
 * Decides which security actions a User may perform on repository objects by combining the rule
 * engine's verdict with the limits from IUserActionLimiter. Each evaluation builds per-call
 * settings from the single template made in the constructor, narrows the requested action with
 * RemoveProhibitedActions, and builds globals from the user, environment, rule context and
 * resource. It then asks RuleEngine.Evaluate for results and grants access when any result is
 * allowed. GetAllowedActions intersects what the resource type permits with what the limiter
 * permits, and audits use that mask. Bulk rights queries pass parameter objects to base-class
 * helpers, optionally with a caching object fetcher.
 */
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.DataContracts;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Repository.Core.Security.RulesEngine
{
	internal class SecurityRuleEngine : RuleEngineWrapper<User>, ISecurityRuleEngine, IAuditAccess, IAuditMatrixSupport
	{
		private readonly IRulesEngineUtil _rulesEngineUtil;
		private readonly IUserActionLimiter _userActionLimiter;
		/// <summary>
		/// This is the template for every call's settings. Methods that accept an
		/// ICachingResourceObjectFetcher pass it to CreateContextSettings along with this.
		/// </summary>
		private readonly RulesEngineContextSettings _rulesEngineContextSettings;
	
		public SecurityRuleEngine(
			Func<IRuleRepository, IRuleEngine> ruleEngineProvider, 
			IRuleRepository repository, 
			IRulesEngineUtil rulesEngineUtil, 
			IResourceObjectFetcher resourceObjectFetcher, 
			IRulesEngineAuditLogSetting rulesEngineAuditLogSetting, 
			IUserActionLimiter userActionLimiter)
			: base(ruleEngineProvider, repository)
		{
			this._rulesEngineUtil = rulesEngineUtil;
			this._userActionLimiter = userActionLimiter;
			this._rulesEngineContextSettings = new RulesEngineContextSettings(
				SecurityConstants.SecurityRulesEngineConfiguration.Category,
				SecurityConstants.SecurityRulesEngineConfiguration.SubjectName,
				SecurityConstants.SecurityRulesEngineConfiguration.SubjectType,
				SecurityConstants.SecurityRulesEngineConfiguration.ActionMap,
				SecurityConstants.SecurityRulesEngineConfiguration.ModelRegistry,
				rulesEngineAuditLogSetting.IsEvaluationAuditLoggingOn,
				resourceObjectFetcher);
		}

		/// <summary>
		/// An action bit survives only if both the resource type and the limiter allow it. For
		/// example, if the type allows 0b0111 and the limiter allows 0b0101, the result is 0b0101.
		/// </summary>
		public override long GetAllowedActions(IResourceObject resource, Environment environment)
		{
			var resourceType = resource.GetType();
			var allowedSecurityActions = (long)resourceType.AllowedActions();
			var allowedLicensesActions = this._userActionLimiter.AllowedPrivileges(resourceType, resource, environment);           	    
			return allowedSecurityActions & allowedLicensesActions;
		}

		/// <summary>
		/// Checks access to a resource type, not an instance. The resource is a new
		/// NoNameTransientObject, and the rule key is the type name plus an underscore, so a type
		/// named Stream gives "Stream_". The action checked is always Update after the limiter has
		/// narrowed it.
		/// </summary>
		public bool EvaluateAccess<TResource>(IUserContext userContext) where TResource : IRepositoryObject
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings);
			var transientResource = new NoNameTransientObject();
			var action = this._userActionLimiter.RemoveProhibitedActions(SecurityActions.Update, transientResource, userContext.Environment());
			var globals = this.CreateGlobals(userContext.CurrentUser(), userContext.Environment(), userContext.Environment().GetRuleContext(), transientResource, settings.SubjectName);
			return Enumerable.Any<RulesEngineEvaluationResult>(RuleEngine.Evaluate(
				settings, globals, typeof(TResource).Name + "_",
				(long)action), (RulesEngineEvaluationResult f) => f.Allowed);
		}

		/// <summary>
		/// The caller's action is narrowed by the limiter before evaluation, so actions the limiter
		/// prohibits are stripped from the request first. softEval is forwarded to the engine
		/// unchanged.
		/// </summary>
		public bool EvaluateAccess(User user, Environment environment, IRepositoryObject resource, SecurityActions action, bool softEval = false)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings);
			action = this._userActionLimiter.RemoveProhibitedActions(action, resource, environment);
			var globals = this.CreateGlobals(user, environment, environment.GetRuleContext(), resource, settings.SubjectName);
			return Enumerable.Any(RuleEngine.Evaluate(
				settings, globals, ResourceKey.GetResourceKey(resource, ModelRegistry.ModelRegistryWrapper),
				(long)action, softEval), (RulesEngineEvaluationResult f) => f.Allowed);
		}

		/// <summary>
		/// The globals and the resource key come ready-made from the parameters. Only the action is
		/// narrowed here, using the parameters' resource and environment.
		/// </summary>
		public bool EvaluateAccess(SecurityRuleEngineParameters parameters, SecurityActions action, bool softEval = false, ICachingResourceObjectFetcher resourceObjectFetcher = null)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings, resourceObjectFetcher);
			action = this._userActionLimiter.RemoveProhibitedActions(action, parameters.Resource, parameters.Environment);
			return Enumerable.Any(RuleEngine.Evaluate(settings, parameters.Globals, parameters.GetResourceKey(), (long)action, softEval), (RulesEngineEvaluationResult f) => f.Allowed);
		}

		/// <summary>
		/// Like the type-level check, but the rule key is objectName exactly as given, and the
		/// resource is a TransientObject carrying that name. The action is again Update after
		/// narrowing.
		/// </summary>
		public bool EvaluateTransientObjectAccess(IUserContext userContext, string objectName)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings);
			var transientResource = new TransientObject { Name = objectName };
			var action = this._userActionLimiter.RemoveProhibitedActions(SecurityActions.Update, transientResource, userContext.Environment());
			var globals = this.CreateGlobals(userContext.CurrentUser(), userContext.Environment(), userContext.Environment().GetRuleContext(), transientResource, settings.SubjectName);
			return Enumerable.Any<RulesEngineEvaluationResult>(RuleEngine.Evaluate(
				settings, globals, objectName,
				(long)action), (RulesEngineEvaluationResult f) => f.Allowed);
		}

		/// <summary>
		/// Returns the raw results rather than a bool so that GetAccessibleObjects can test them
		/// itself. It follows the same narrowing and globals steps as EvaluateAccess.
		/// </summary>
		private IEnumerable<RulesEngineEvaluationResult> Evaluate(User user, Environment environment, IRepositoryObject resource, SecurityActions action, bool softEval = false, ICachingResourceObjectFetcher resourceObjectFetcher = null)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings, resourceObjectFetcher);
			action = this._userActionLimiter.RemoveProhibitedActions(action, resource, environment);
			var globals = this.CreateGlobals(user, environment, environment.GetRuleContext(), resource, settings.SubjectName);
			return RuleEngine.Evaluate(settings, globals, ResourceKey.GetResourceKey(resource, ModelRegistry.ModelRegistryWrapper), (long)action, softEval);
		}

		public IEnumerable<RulesEngineEvaluationResult> AuditAccess(User user, Environment environment, IRepositoryObject resource)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings);
			var globals = this.CreateGlobals(user, environment, environment.GetRuleContext(), resource, settings.SubjectName);
			// Audits never call RemoveProhibitedActions. The mask comes from GetAllowedActions, so
			// actions that the type or the limiter exclude are left out of the audit.
			return RuleEngine.Audit(settings, globals, ResourceKey.GetResourceKey(resource, ModelRegistry.ModelRegistryWrapper), this.GetAllowedActions(resource, environment));
		}

		public IEnumerable<RulesEngineEvaluationResult> AuditAccess(User user, Environment environment, IRepositoryObject resource, IEnumerable<ParsedRule> rules)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings);
			var globals = this.CreateGlobals(user, environment, environment.GetRuleContext(), resource, settings.SubjectName);
			// Audits only the supplied rules, with no resource key or action mask.
			return RuleEngine.Audit(settings, globals, rules);
		}

		public IEnumerable<Tuple<IRepositoryObject, long, long, long>> GetRightsForResources(
			IEnumerable<IRepositoryObject> resources, 
			Type resourceType, 
			long action,
			IRepositoryObject subject,
			Environment environment,
			ParsedRule previewRule = null,
			ICachingResourceObjectFetcher resourceObjectFetcher = null)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings, resourceObjectFetcher);
			// subject is cast with as, so a subject that is not a User gives a null user in the
			// parameters.
			var parameters = new SecurityRuleEngineParameters(subject as User, resourceType, environment);
			return this.GetRightsForResources(settings, parameters, resources, action, previewRule);
		}

		public IEnumerable<IRepositoryObject> GetAccessibleObjects(User user, Type resourceType, SecurityActions action, ICachingResourceObjectFetcher resourceObjectFetcher = null)
		{
			var resourceTypeName = ResourceKey.GetResourceTypeNamePoco(ModelRegistry.ModelRegistryWrapper, resourceType);
			// Loads every object of the type from _rulesEngineUtil and evaluates each one with a
			// null environment. The Where is deferred, so evaluation happens only when the result
			// is enumerated, and again on each enumeration.
			return _rulesEngineUtil
				.GetAllObjects(resourceType)
				.Select(f => new { Key = ResourceKey.GetResourceKey(f, resourceTypeName), Resource = f })
				.Where(f => Evaluate(user, null, f.Resource, action, false, resourceObjectFetcher).Any(a => a.Allowed))
				.Select(f => f.Resource);
		}

		public IEnumerable<Tuple<User, long>> GetUserRights(
			IEnumerable<User> users, 
			IRepositoryObject resource, 
			Type resourceType, 
			long privilegesFilter, 
			ICachingResourceObjectFetcher resourceObjectFetcher = null)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings, resourceObjectFetcher);
			// User and environment are null because the base helper iterates the users. The single
			// resource rides on the parameters.
			var parameters = new SecurityRuleEngineParameters(null, resourceType, null) { Resource = resource };
			return this.GetSubjectRights(settings, users, privilegesFilter, parameters);
		}

		public IEnumerable<Tuple<IResourceObject, long>> GetObjectRights(
			IEnumerable<IResourceObject> resources,
			Type resourceType, 
			User user, 
			Environment environment, 
			bool softEval = false, 
			long privilegesFilter = 0, 
			bool includeObjectsWithNoRights = false, 
			ICachingResourceObjectFetcher resourceObjectFetcher = null)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings, resourceObjectFetcher);
			var parameters = new SecurityRuleEngineParameters(user, resourceType, environment);
			// privilegesFilter defaults to 0. includeObjectsWithNoRights controls whether
			// resources without rights appear in the base helper's output.
			return this.GetObjectRights(settings, parameters, resources, softEval, privilegesFilter, includeObjectsWithNoRights);
		}

		[ExcludeFromCodeCoverage]
		public long GetObjectRights(
			IResourceObject resource, 
			Type resourceType,
			User user, 
			Environment environment, 
			bool softEval = false, 
			long privilegesFilter = 0, 
			bool includeObjectsWithNoRights = false, 
			ICachingResourceObjectFetcher resourceObjectFetcher = null)
		{
			// Wraps the resource in a one-element array and returns the first tuple's rights. It
			// returns 0 when the sequence is empty.
			return this.GetObjectRights(new[] { resource }, resourceType, user, environment, softEval, privilegesFilter,
					includeObjectsWithNoRights, resourceObjectFetcher).FirstOrDefault()?.Item2 ?? 0;
		}

		/// <summary>
		/// Takes the rule context as its own argument instead of reading it from environment, so
		/// every caller passes environment.GetRuleContext() or a context of its own.
		/// </summary>
		private Dictionary<string, object> CreateGlobals(User user, Garvovex.RulesEngine.Interfaces.IEnvironment environment, RuleContextEnum context, IResourceObject resource, string subjectName)
		{
			return GlobalsCreator.Create(
				subjectName,
				user,
				environment,
				resource,
				context.MapSecurityRulesContext());
		}
	}
}
