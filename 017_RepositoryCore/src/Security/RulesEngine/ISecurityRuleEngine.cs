/*
 * Declares the security rule engine. It decides whether a user in an environment may perform a
 * SecurityActions value on a resource, computes rights masks per object or per user, lists the
 * objects a user can reach, and produces audit results. Several calls accept an optional
 * ICachingResourceObjectFetcher. Several take a softEval flag that defaults to false.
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
    public interface ISecurityRuleEngine : IAuditAccess, IAuditMatrixSupport
    {
        long GetAllowedActions(IResourceObject resource, Environment environment);
        /// <summary>
        /// Checks access for a resource type given only as TResource, with the IUserContext as the
        /// sole argument.
        /// </summary>
        bool EvaluateAccess<TResource>(IUserContext userContext) where TResource : IRepositoryObject;
        bool EvaluateAccess(User user, Environment environment, IRepositoryObject resource, SecurityActions action, bool softEval = false);
        /// <summary>
        /// Makes the same decision from a SecurityRuleEngineParameters bundle instead of separate
        /// user, environment and resource arguments.
        /// </summary>
        bool EvaluateAccess(SecurityRuleEngineParameters parameters, SecurityActions action, bool softEval = false, ICachingResourceObjectFetcher resourceObjectFetcher = null);
        /// <summary>
        /// Transient objects are named by a string rather than passed as repository objects.
        /// </summary>
        bool EvaluateTransientObjectAccess(IUserContext userContext, string objectName);
        IEnumerable<RulesEngineEvaluationResult> AuditAccess(User user, Environment environment, IRepositoryObject resource);
        IEnumerable<RulesEngineEvaluationResult> AuditAccess(User user, Environment environment, IRepositoryObject resource, IEnumerable<ParsedRule> rules);
        /// <summary>
        /// Repeats the IAuditMatrixSupport signature, so one public method implements both
        /// interfaces.
        /// </summary>
        IEnumerable<Tuple<IRepositoryObject, long, long, long>> GetRightsForResources( IEnumerable<IRepositoryObject> resources, Type resourceType, long action, IRepositoryObject subject, Environment environment, ParsedRule previewRule = null, ICachingResourceObjectFetcher resourceObjectFetcher = null);
        IEnumerable<IRepositoryObject> GetAccessibleObjects(User user, Type resourceType, SecurityActions action, ICachingResourceObjectFetcher resourceObjectFetcher = null);
        IEnumerable<Tuple<User, long>> GetUserRights( IEnumerable<User> users, IRepositoryObject resource, Type resourceType, long privilegesFilter, ICachingResourceObjectFetcher resourceObjectFetcher = null);
        /// <summary>
        /// The batch form returns resource and mask pairs, and the single-resource form below
        /// returns just the mask. Here privilegesFilter defaults to 0, unlike the 0xffffffff
        /// default in IGenericRuleEngine.
        /// </summary>
        IEnumerable<Tuple<IResourceObject, long>> GetObjectRights( IEnumerable<IResourceObject> resources, Type resourceType, User user, Environment environment, bool softEval = false, long privilegesFilter = 0, bool includeObjectsWithNoRights = false, ICachingResourceObjectFetcher resourceObjectFetcher = null);
        long GetObjectRights( IResourceObject resource, Type resourceType, User user, Environment environment, bool softEval = false, long privilegesFilter = 0, bool includeObjectsWithNoRights = false, ICachingResourceObjectFetcher resourceObjectFetcher = null);
    }
}
