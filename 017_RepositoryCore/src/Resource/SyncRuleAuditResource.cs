/*
 * Builds sync-rule audit reports by pairing every server node configuration with every repository
 * object of a named resource type, optionally filtered, and asking the sync rule engine which
 * rules apply to each pair. AuditRules evaluates the stored rules whose category is "Sync".
 * PreviewAuditRules builds one unsaved rule from the caller's conditions and actions and evaluates
 * only that rule. Both methods share GetResources and GetAuditNodes and return nodes, resources
 * and rules as dictionaries keyed by ID, plus a flat list of per-pair results. AuditMatrix hands
 * its work to the matrix support object, passing the engine and the node type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.RulesEngine.DataContracts;
using Garvovex.RulesEngine.RuleParsing;
using Repository.Core.Expressions;
using Repository.Core.Resource.Support;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common.Logging;

namespace Repository.Core.Resource {

    internal class SyncRuleAuditResource : ISyncRuleAuditResource {
        readonly IRepositoryFactoryFacade _repositoryFactory;
        readonly ISyncRuleEngine _syncRuleEngine;
        readonly IUserContext _userContext;
        readonly IExpressionBuilder _expressionBuilder;
        readonly IRuleParser _ruleParser;
        readonly IAuditResourceSupportUtil _auditResourceSupportUtil;
        readonly IAuditAccessResourceMatrixSupport _auditAccessResourceMatrixSupport;


        public SyncRuleAuditResource(IRepositoryFactoryFacade repositoryFactory, ISyncRuleEngine syncRuleEngine, IUserContext userContext, IExpressionBuilder expressionBuilder,
            IRuleParser ruleParser, IAuditResourceSupportUtil auditResourceSupportUtil, IAuditAccessResourceMatrixSupport auditAccessResourceMatrixSupport) {
            _repositoryFactory = repositoryFactory;
            _syncRuleEngine = syncRuleEngine;
            _userContext = userContext;
            _expressionBuilder = expressionBuilder;
            _ruleParser = ruleParser;
            _auditResourceSupportUtil = auditResourceSupportUtil;
            _auditAccessResourceMatrixSupport = auditAccessResourceMatrixSupport;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.StartsWith(System.String)")]
        [RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.SyncRule, Service = GarvovexService.Sync, UseCase = UseCase.SyncRuleAudit)]
        public SyncAudit AuditRules(SyncAuditParameters auditParameters) {
            // A null filter passes; a 1025-character filter throws before any repository or engine
            // call is made.
            if (auditParameters.ResourceFilter != null && auditParameters.ResourceFilter.Length > 1024)
                throw new ValidationException("Error: Maximum length of resource filter exceeded");

            // The success note is written only when the context carries an AdditionalInfo map, and
            // it overwrites any earlier value under that key.
            if (_userContext.AdditionalInfo != null)
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "Sync audit of rules, resource type '{0}'", auditParameters.ResourceType);

            var resources = GetResources(auditParameters.ResourceType, auditParameters.ResourceFilter);
            var nodes = _repositoryFactory.GetModelRepository<ServerNodeConfiguration>().GetAll().ToList();

            // Evaluates the full cross product of nodes and resources: 3 nodes and 10 resources
            // give 30 AuditLinkedObjects calls. ToArray runs them all here, once. The resources
            // sequence is enumerated once per node and again when building Resources below.
            var evaluations = nodes.Select(node => new { Node = node, Evaluations = resources.Select(resource => new { Resource = resource, EvalutionResult = _syncRuleEngine.AuditLinkedObjects(node, resource) }).ToArray() }).ToArray();

            // ToDictionary throws if two entries share an Id, so node, resource and rule IDs must
            // be unique within each collection.
            var model = new SyncAudit {
                Nodes = GetAuditNodes(nodes).ToDictionary(x => x.Id),
                Resources = _auditResourceSupportUtil.GetAuditResources(resources).ToDictionary(x => x.Id),
                Rules = _auditResourceSupportUtil.GetAuditRules(_repositoryFactory.GetModelRepository<SystemRule>().GetAll(r => r.Category == "Sync")).ToDictionary(x => x.Id),
                RuleApplication = evaluations.SelectMany(x => x.Evaluations.SelectMany(y => y.EvalutionResult.Where(z => z.Allowed || z.RulesEngineEvaluationState != RulesEngineEvaluationState.Ok).Select(z => new SyncRuleApplicationItem {
                    NodeID = x.Node.ID,
                    ResourceID = y.Resource.ID,
                    RuleID = z.RuleContainer.SourceRule.ID,
                    Allowed = z.Allowed,
                    ErrorAt = z.ErrorAt,
                    ErrorMessage = z.ErrorMessage,
                    EvaluationState = z.RulesEngineEvaluationState.MapEvaluationState()
                }))).ToList()
            };

            return model;
        }

        /// <summary>
        /// Unlike the other two operations, this one is logged without the audit security flag.
        /// </summary>
        [RESTMethodLogging(Service = GarvovexService.Sync)]
        public SyncAuditPreview PreviewAuditRules(SyncAuditPreviewParameters previewParameters) {
            var resources = GetResources(previewParameters.ResourceType, previewParameters.ResourceFilter);
            var nodes = _repositoryFactory.GetModelRepository<ServerNodeConfiguration>().GetAll().ToList();
            // The rule gets a fresh Guid and an empty resource filter and is never stored. The
            // Rules dictionary below is keyed by this new ID.
            var applyRule = new SystemRule { Category = "Sync", Actions = previewParameters.Actions, ResourceFilter = "", Rule = previewParameters.RuleConditions, ID = Guid.NewGuid() };
            // The rule is parsed once, and the same parsed rule is passed to every node and
            // resource evaluation.
            var parsedRule = _ruleParser.GetParsedRule(applyRule.ToRuleContainer());
            var evaluations = nodes.Select(node => new {
                Node = node,
                Evaluations = resources.Select(resource => new { Resource = resource, EvalutionResult = _syncRuleEngine.AuditLinkedObjects(node, resource, new[] { parsedRule }) }).ToArray()
            }).ToArray();

            var model = new SyncAuditPreview {
                Nodes = GetAuditNodes(nodes).ToDictionary(x => x.Id),
                Resources = _auditResourceSupportUtil.GetAuditResources(resources).ToDictionary(x => x.Id),
                Rules = new[] { applyRule }.ToDictionary(x => x.ID),
                RuleApplication = evaluations.SelectMany(x => x.Evaluations.SelectMany(y => y.EvalutionResult.Select(z => new SyncRuleApplicationItem {
                    NodeID = x.Node.ID,
                    ResourceID = y.Resource.ID,
                    RuleID = z.RuleContainer.SourceRule.ID,
                    Allowed = z.Allowed,
                    ErrorAt = z.ErrorAt,
                    ErrorMessage = z.ErrorMessage,
                    EvaluationState = z.RulesEngineEvaluationState.MapEvaluationState()
                }))).ToList()
            };
            return model;
        }

        [RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.SyncRule, UseCase = UseCase.SyncRuleAudit, Service = GarvovexService.Sync)]
        public AuditMatrix AuditMatrix(AuditMatrixParameters auditParameters) {
            // The node type tells the matrix support which model plays the node role for this
            // engine.
            return _auditAccessResourceMatrixSupport.AuditMatrix(_syncRuleEngine, auditParameters, typeof(ServerNodeConfiguration));
        }

        IEnumerable<IRepositoryObject> GetResources(string resourceType, string resourceFilter) {
            // The resource type string is resolved to its model interface type, which drives both
            // the filter expression and the repository lookup.
            var type = ModelRegistry.GetModelInterfaceType(resourceType);
            // An empty filter is passed as null rather than as an empty string. Comparisons are
            // built with the lower-case comparator.
            Expression filter = _expressionBuilder.FromFilter(type, (string.IsNullOrEmpty(resourceFilter) ? null : resourceFilter), CaseComparator.Lower);
            // The repository's element type is known only at run time, so the GetAll overload is
            // bound dynamically.
            return ((dynamic)_repositoryFactory.GetModelRepository(type)).GetAll(filter);
        }

        /// <summary>
        /// Only each node's ID and Name are copied into the audit output.
        /// </summary>
        static IEnumerable<SyncAuditNode> GetAuditNodes(IEnumerable<ServerNodeConfiguration> nodes) {
            return nodes.Select(x => new SyncAuditNode {
                Id = x.ID,
                Name = x.Name
            });
        }
    }
}
