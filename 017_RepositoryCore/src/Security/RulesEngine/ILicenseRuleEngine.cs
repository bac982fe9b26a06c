/*
 * Declares the license rule engine. It answers yes or no for one LicenseActions value, returns
 * action masks and per-user rights, and produces audit results. It also serves the audit matrix
 * through IAuditMatrixSupport and IAuditAccess.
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
    public interface ILicenseRuleEngine : IAuditAccess, IAuditMatrixSupport
    {
        long GetAllowedActions(IResourceObject resource, Environment environment);
        bool Evaluate(User user, Environment environment, IRepositoryObject resource, LicenseActions action);
        IEnumerable<RulesEngineEvaluationResult> AuditAccess(User user, Environment environment, IRepositoryObject resource);
        /// <summary>
        /// Runs the same audit over the rule set the caller passes.
        /// </summary>
        IEnumerable<RulesEngineEvaluationResult> AuditAccess(User user, Environment environment, IRepositoryObject resource, IEnumerable<ParsedRule> rules);
        /// <summary>
        /// Repeats the IAuditMatrixSupport signature exactly, so one public method implements both
        /// interfaces.
        /// </summary>
        IEnumerable<Tuple<IRepositoryObject, long, long, long>> GetRightsForResources( IEnumerable<IRepositoryObject> resources, Type resourceType, long actions, IRepositoryObject subject, Environment environment, ParsedRule previewRule = null, ICachingResourceObjectFetcher resourceObjectFetcher = null);
        IEnumerable<Tuple<User, long>> GetUserRights( IEnumerable<User> users, IRepositoryObject resource, Type resourceType, long actions);
    }
}
