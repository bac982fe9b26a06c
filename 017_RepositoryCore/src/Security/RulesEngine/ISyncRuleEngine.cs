/*
 * Declares the sync rule engine, which relates server nodes to repository objects. It reports
 * which nodes link to a resource, which objects of a type a node links to, and audit results for a
 * node and a resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.DataContracts;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing;
using Repository.Domain.Attributes;
using static Repository.Domain.ModelRegistry;

namespace Repository.Core.Security.RulesEngine
{
    public interface ISyncRuleEngine : IAuditMatrixSupport
    {
        long GetAllowedActions(IResourceObject resource, Environment environment);
        IEnumerable<ServerNodeConfiguration> GetLinkedObjects(IEnumerable<ServerNodeConfiguration> nodes, IRepositoryObject resource);
        /// <summary>
        /// expression is optional, and action defaults to SyncActions.Sync.
        /// </summary>
        IEnumerable<IRepositoryObject> GetLinkedObjects(ServerNodeConfiguration node, Type resourceType, Expression expression = null, SyncActions action = SyncActions.Sync);
        IEnumerable<RulesEngineEvaluationResult> AuditLinkedObjects(ServerNodeConfiguration node, IRepositoryObject resource);
        /// <summary>
        /// Audits over the rules the caller supplies.
        /// </summary>
        IEnumerable<RulesEngineEvaluationResult> AuditLinkedObjects(ServerNodeConfiguration node, IRepositoryObject resource, IEnumerable<ParsedRule> rules);
        /// <summary>
        /// Uses the same signature as the IAuditMatrixSupport member, so one method implements
        /// both.
        /// </summary>
        IEnumerable<Tuple<IRepositoryObject, long, long, long>> GetRightsForResources(IEnumerable<IRepositoryObject> resources, Type resourceType, long actions, IRepositoryObject subject, Environment environment, ParsedRule previewRule = null, ICachingResourceObjectFetcher resourceObjectFetcher = null);
    }
}
