/*
 * Evaluates and audits license rules for a User against repository objects, through the rule
 * engine that the base class builds from the provider and rule repository. The constructor builds
 * one set of context settings from the license configuration constants. Each call turns those into
 * per-call settings with CreateContextSettings, builds globals holding the user, environment and
 * resource, and passes them with a resource key to RuleEngine.Evaluate or RuleEngine.Audit. Rights
 * queries over many resources or many users go to base-class helpers through parameter objects.
 */
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.DataContracts;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Security.RulesEngine
{
	internal class LicenseRuleEngine : RuleEngineWrapper<User>, ILicenseRuleEngine, IAuditAccess, IAuditMatrixSupport
	{
		/// <summary>
		/// Built once in the constructor and passed to CreateContextSettings on every call, never
		/// to the engine directly.
		/// </summary>
		private readonly RulesEngineContextSettings _rulesEngineContextSettings;

		public LicenseRuleEngine(
			Func<IRuleRepository, IRuleEngine> ruleEngineProvider,
			IRuleRepository ruleRepository,
			IResourceObjectFetcher resourceObjectFetcher,
			IRulesEngineAuditLogSetting rulesEngineAuditLogSetting)
			: base(ruleEngineProvider, ruleRepository)
		{
			this._rulesEngineContextSettings = new RulesEngineContextSettings(
				SecurityConstants.LicenseRulesEngineConfiguration.Category,
				SecurityConstants.LicenseRulesEngineConfiguration.SubjectName,
				SecurityConstants.LicenseRulesEngineConfiguration.SubjectType,
				SecurityConstants.LicenseRulesEngineConfiguration.ActionMap,
				SecurityConstants.LicenseRulesEngineConfiguration.ModelRegistry,
				rulesEngineAuditLogSetting.IsEvaluationAuditLoggingOn,
				resourceObjectFetcher);
		}

		/// <summary>
		/// uint.MaxValue widened to long sets all 32 low bits, so the license engine filters out no
		/// action, and the three-argument AuditAccess audits against this full mask.
		/// </summary>
		public override long GetAllowedActions(IResourceObject resource, Environment environment)
		{
			return uint.MaxValue;
		}

		public bool Evaluate(User user, Environment environment, IRepositoryObject resource, LicenseActions action)
		{
			// Evaluate builds its globals inline with exactly these three keys. The audit methods
			// use GlobalsCreator instead, which also receives the subject name and the mapped rule
			// context.
			var globals = new Dictionary<string, object>
						  {
							  { "user", user },
							  { "environment", environment },
							  { "resource", resource }
						  };
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings);
			// The call passes softEval as false. The result is true when at least one evaluation
			// result has Allowed set, and an empty result sequence gives false.
			return Enumerable.Any<RulesEngineEvaluationResult>(RuleEngine.Evaluate(settings, globals, ResourceKey.GetResourceKey(resource, ModelRegistry.ModelRegistryWrapper), (long)action, false), (RulesEngineEvaluationResult f) => f.Allowed);
		}

		public IEnumerable<RulesEngineEvaluationResult> AuditAccess(User user, Environment environment, IRepositoryObject resource)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings);
			var globals = this.CreateGlobals(user, environment, resource, settings.SubjectName);
			// Audits every rule that applies to the resource's key for the full action mask from
			// GetAllowedActions.
			return RuleEngine.Audit(settings, globals, ResourceKey.GetResourceKey(resource, ModelRegistry.ModelRegistryWrapper), GetAllowedActions(resource, environment));
		}

		public IEnumerable<RulesEngineEvaluationResult> AuditAccess(User user, Environment environment, IRepositoryObject resource, IEnumerable<ParsedRule> rules)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings);
			var globals = this.CreateGlobals(user, environment, resource, settings.SubjectName);
			// Audits only the supplied rules; no resource key or action mask is passed.
			return RuleEngine.Audit(settings, globals, rules);
		}

		public IEnumerable<Tuple<IRepositoryObject, long, long, long>> GetRightsForResources(
			IEnumerable<IRepositoryObject> resources, 
			Type resourceType, 
			long actions,
			IRepositoryObject subject,
			Environment environment,
			ParsedRule previewRule = null,
			ICachingResourceObjectFetcher resourceObjectFetcher = null)
		{
			var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings, resourceObjectFetcher);
		    // subject is cast with as, so a subject that is not a User gives a null user in the
		    // parameters.
		    var parameters = new SecurityRuleEngineParameters(subject as User, resourceType, environment);
			return this.GetRightsForResources(settings, parameters, resources, actions, previewRule);
		}

		public IEnumerable<Tuple<User, long>> GetUserRights(
			IEnumerable<User> users,
			IRepositoryObject resource,
			Type resourceType,
			long actions)
		{
			// User and environment are left null because the base helper works over the users
			// list. The one fixed resource is set on the parameters.
			var parameters = new LicenseRuleEngineParameters(null, resourceType, null) { Resource = resource };

            var settings = RuleEngineWrapper<User>.CreateContextSettings(this._rulesEngineContextSettings);
			return this.GetSubjectRights(settings, users, actions, parameters);
		}

		private Dictionary<string, object> CreateGlobals(User user, Environment environment, IRepositoryObject resource, string subjectName)
		{
			return GlobalsCreator.Create(
				subjectName,
				user,
				environment,
				resource,
				environment.GetRuleContext().MapSecurityRulesContext());
		}
	}
}
