/*
 * Builds audit reports of which users are allowed which actions on repository resources. Both
 * public entry points load a page of users and a page of resources of one model type, and call the
 * given IAuditAccess once for every user–resource pair. Each call gets an Environment built from
 * the request's attributes. Every rule evaluation result is flattened into a
 * SystemRuleApplicationItem that links user, resource and rule by ID. PreviewAuditRules tests one
 * unsaved rule built from the request, while AuditRules calls AuditAccess without passing rules
 * and reports the category's stored rules. Resources are looked up through reflection, so a
 * resource type given as a string can be queried through the generic repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.RulesEngine.RuleParsing;
using Repository.Core.Expressions;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Environment = Repository.Core.Security.Environment;

namespace Repository.Core.Resource.Support
{
    public class AuditAccessResourceSupport : IAuditAccessResourceSupport
    {
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly IRuleParser _ruleParser;
        private readonly IAuditResourceSupportUtil _auditResourceSupportUtil;

        public AuditAccessResourceSupport(IRepositoryFactoryFacade repositoryFactory,
            IExpressionBuilder expressionBuilder,
            IRuleParser ruleParser,
            IAuditResourceSupportUtil auditResourceSupportUtil)
        {
            _repositoryFactory = repositoryFactory;
            _expressionBuilder = expressionBuilder;
            _ruleParser = ruleParser;
            _auditResourceSupportUtil = auditResourceSupportUtil;
        }
        
        /// <summary>
        /// Evaluation cost grows as users times resources; for example, 10 users and 20 resources
        /// give 200 AuditAccess calls, each with a new Environment.
        /// </summary>
        public AuditPreview PreviewAuditRules(IAuditAccess auditAccess, string category, AuditPreviewParameters previewParameters)
        {
            var resources = GetResources(
                previewParameters.ResourceType,
                previewParameters.ResourceFilter,
                previewParameters.ResourceSkip,
                previewParameters.ResourceTake
                );
            var users = GetUsers(previewParameters.UserFilter, previewParameters.UserSkip, previewParameters.UserTake);
            
            //Construct a "virtual" rule object, similar to the other audit functions (AuditRules)
            var rules = new List<SystemRule>
            {
                new SystemRule
                {
                    Category = category,
                    Actions = previewParameters.Actions,
                    ResourceFilter = "",
                    Rule = previewParameters.RuleConditions,
                    ID = Guid.NewGuid(),
                }
            };
            
            // The rule is parsed once here and the same parsed rule is passed to every
            // user–resource pair. Because the rule gets a new Guid on each call, its ID links
            // Rules to RuleApplication only within this one preview.
            var parsedRule = _ruleParser.GetParsedRule(rules.First().ToRuleContainer());
            // ToArray runs every evaluation right away, before the result object is built, so each
            // later projection reuses these results instead of calling AuditAccess again.
            var audit = users.Select(user =>
                new
                {
                    User = user,
                    Evaluations = resources.Select(resource => new
                    {
                        Resource = resource,
                        EvalutionResult = auditAccess.AuditAccess(
                            user,
                            new Environment(previewParameters.EnvironmentAttributes),
                            resource,
                            new[]{parsedRule}
                        )
                    }).ToArray()
                }
            ).ToArray();

            // ToDictionary throws if two users or two resources share an ID.
            return new AuditPreview
            {
                Users = GetAuditUsers(users).ToDictionary(x => x.Id),
                Resources = _auditResourceSupportUtil.GetAuditResources(resources).ToDictionary(x => x.Id),
                Rules = rules.ToDictionary(x => x.ID),
                RuleApplication = audit.SelectMany(x => x.Evaluations.SelectMany(y => y.EvalutionResult.Select(z => new SystemRuleApplicationItem
                {
                    UserID = x.User.ID,
                    ResourceID = y.Resource.ID,
                    RuleID = z.RuleContainer.SourceRule.ID,
                    Allowed = z.Allowed,
                    ErrorAt = z.ErrorAt,
                    ErrorMessage = z.ErrorMessage,
                    EvaluationState = z.RulesEngineEvaluationState.MapEvaluationState()
                }))).ToList()
            };
        }
        

        /// <summary>
        /// Unlike the preview, the reported Rules and the evaluated rules come from different
        /// sources. Rules lists every stored SystemRule in the category, even if no kept evaluation
        /// refers to it.
        /// </summary>
        public Audit AuditRules(IAuditAccess auditAccess, string category, AuditParameters auditParameters)
        {
            //Set up rules filters (default=only granting)
            Func<Garvovex.RulesEngine.DataContracts.RulesEngineEvaluationResult, bool> ruleEvaluationResultFilter;
            if (auditParameters.IncludeNonGrantingRules)
            {
                ruleEvaluationResultFilter = rule => true;
            }
            else
            {
                // Without IncludeNonGrantingRules, a rule that was evaluated successfully and
                // denied access is dropped. Grants are kept, and so is any evaluation whose state
                // is not Success, so errors still appear.
                ruleEvaluationResultFilter =
                    rule => rule.Allowed || rule.RulesEngineEvaluationState !=
                        Garvovex.RulesEngine.DataContracts.RulesEngineEvaluationState.Success;
            }


            //Get the resources
            var resources = GetResources(auditParameters.ResourceType
                    , auditParameters.ResourceFilter
                    , auditParameters.ResourceSkip
                    , auditParameters.ResourceTake);

            //Get the users
            var users = GetUsers(auditParameters.UserFilter, auditParameters.UserSkip, auditParameters.UserTake);

            var audit = users.Select(user =>
                new
                {
                    User = user,
                    Evaluations = resources.Select(resource => new
                    {
                        Resource = resource,
                        EvalutionResult = auditAccess.AuditAccess(user, new Environment(auditParameters.EnvironmentAttributes), resource)
                    }).ToArray()
                }).ToArray();


            return new Audit()
            {
                Users = GetAuditUsers(users).ToDictionary(x => x.Id),
                Resources = _auditResourceSupportUtil.GetAuditResources(resources).ToDictionary(x => x.Id),
                Rules = _auditResourceSupportUtil.GetAuditRules(_repositoryFactory.GetModelRepository<SystemRule>().GetAll(r => r.Category == category)).ToDictionary(x => x.Id),
                RuleApplication = audit.SelectMany(x => x.Evaluations.SelectMany(y => y.EvalutionResult.Where(ruleEvaluationResultFilter).Select(z => new SystemRuleApplicationItem
                {
                    UserID = x.User.ID,
                    ResourceID = y.Resource.ID,
                    RuleID = z.RuleContainer.SourceRule.ID,
                    Allowed = z.Allowed,
                    ErrorAt = z.ErrorAt,
                    ErrorMessage = z.ErrorMessage,
                    EvaluationState = z.RulesEngineEvaluationState.MapEvaluationState()
                }))).ToList()
            };
        }

        /// <summary>
        /// An empty or null filter is passed on as null. Users are sorted by Name and paged in the
        /// query, and inactive users are removed only after paging. So a page can hold fewer users
        /// than take: take 10 with 2 inactive users in that page returns 8.
        /// </summary>
        private List<User> GetUsers(string filter, int skip, int take)
        {

            Expression userExpression = _expressionBuilder.FromFilter<User>(!String.IsNullOrEmpty(filter) ? filter : null
                    , CaseComparator.Lower
            );

            return _repositoryFactory.GetModelRepository<User>().InnerGetAll(userExpression, false, 4294967295L, q =>
            {

                q = q.OrderBy(f => f.Name);

                // A skip or take of zero or less leaves that side of the paging off; take 0
                // returns all matching users.
                if (skip > 0)
                {
                    q = q.Skip(skip);
                }

                if (take > 0)
                {
                    q = q.Take(take);
                }

                q = q.OrderBy(f => f.Name);

                return q;
            }).Where(f => !f.Inactive).ToList();
        }

        /// <summary>
        /// The projection is deferred, so it runs when the caller enumerates it, here inside
        /// ToDictionary.
        /// </summary>
        private static IEnumerable<AuditUser> GetAuditUsers(IEnumerable<User> users)
        {
            return users.Select(x => new AuditUser
            {
                Id = x.ID,
                Name = x.Name,
                UserId = x.UserId,
                UserDirectory = x.UserDirectory
            });
        }

        /// <summary>
        /// ModelRegistry turns the type name into a model interface type. GetResourcesGeneric is
        /// then closed over that type and invoked. GetMethod finds it by name only because it is
        /// public. MakeGenericMethod throws if the type does not meet the method's constraints.
        /// </summary>
        private IEnumerable<IRepositoryObject> GetResources(string resourceType, string resourceFilter, int skip, int take)
        {
            var type = ModelRegistry.GetModelInterfaceType(resourceType);

            return (IEnumerable<IRepositoryObject>)GetType().GetMethod("GetResourcesGeneric").MakeGenericMethod(type)
                .Invoke(this, new object[] { resourceFilter, skip, take });
        }

        /// <summary>
        /// Works like GetUsers, but orders by ID and does not filter out inactive items. Any skip
        /// or take of zero or less turns off that side of the paging.
        /// </summary>
        public IEnumerable<IRepositoryObject> GetResourcesGeneric<TResource>(string resourceFilter, int skip, int take) 
                where TResource : class, IValidatable<TResource>, IRepositoryObject
        {

            Expression resourceExpression = _expressionBuilder.FromFilter<TResource>(!String.IsNullOrEmpty(resourceFilter) ? resourceFilter : null
                    , CaseComparator.Lower
            );

            return _repositoryFactory.GetModelRepository<TResource>().InnerGetAll(resourceExpression, false, 4294967295L, q =>
            {

                // Ordering by ID before Skip and Take keeps pages stable between calls, so skip 20
                // take 10 always covers the 21st to 30th resources by ID.
                q = q.OrderBy(f => f.ID);

                if (skip > 0)
                {
                    q = q.Skip(skip);
                }

                if (take > 0)
                {
                    q = q.Take(take);
                }

                q = q.OrderBy(f => f.ID);

                return q;
            }, false);
        }
    }
}
