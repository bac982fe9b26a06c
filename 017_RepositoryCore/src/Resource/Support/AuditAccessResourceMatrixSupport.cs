/*
 * Builds an audit matrix of which actions each listed subject, either users or server nodes, is
 * allowed, default-denied or explicitly denied on a filtered set of resources. AuditMatrix checks
 * the parameters, optionally parses a preview rule, and loads the resources once through a generic
 * repository query built by reflection. It then streams subjects ordered by name from an optional
 * start subject and hands each one to the passed IAuditMatrixSupport for the per-resource rights.
 * Only rows with a nonzero mask are kept, and collection stops at AuditLimit elements. When
 * privileges output is requested, each subject and resource is also recorded once, with its chosen
 * string properties and privileges array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using JetBrains.Annotations;
using Garvovex.RulesEngine.RuleParsing;
using Garvovex.Sense.Common;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Environment = Repository.Core.Security.Environment;

#nullable enable

namespace Repository.Core.Resource.Support
{
    /// <summary>
    /// Holds only read-only collaborators set in the constructor; all state of one audit lives in
    /// locals of AuditMatrix.
    /// </summary>
    public class AuditAccessResourceMatrixSupport : IAuditAccessResourceMatrixSupport
    {
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly IRuleParser _ruleParser;
        private readonly IAuditResourceSupportUtil _auditResourceSupportUtil;
        /// <summary>
        /// Called at most once per AuditMatrix call, and only when node config enables rules-engine
        /// object caching; otherwise null is passed to every rights lookup.
        /// </summary>
        private readonly Func<ICachingResourceObjectFetcher> _cachingResourceObjectFetcherProvider;
        private readonly INodeConfig _nodeConfig;

        public AuditAccessResourceMatrixSupport(IRepositoryFactoryFacade repositoryFactory,
                                                      IExpressionBuilder expressionBuilder,
                                                      IRuleParser ruleParser,
                                                      IAuditResourceSupportUtil auditResourceSupportUtil,
                                                      [NotNull] Func<ICachingResourceObjectFetcher> cachingResourceObjectFetcherProvider,
                                                      INodeConfig nodeConfig)
        {
            _repositoryFactory = repositoryFactory;
            _expressionBuilder = expressionBuilder;
            _ruleParser = ruleParser;
            _auditResourceSupportUtil = auditResourceSupportUtil;
            _cachingResourceObjectFetcherProvider = cachingResourceObjectFetcherProvider;
            _nodeConfig = nodeConfig;
        }

        public AuditMatrix AuditMatrix(IAuditMatrixSupport auditMatrixSupport, 
                                       AuditMatrixParameters auditParameters, 
                                       Type subjectType)
        {
            // The null-conditional turns a null parameter object into a null type string, so a
            // missing auditParameters is also rejected here and later member access never meets
            // null.
            if (string.IsNullOrWhiteSpace(auditParameters?.ResourceType))
            {
                throw new ValidationFailedException(new LocalizedResource(() => QRS.repository_core_resource_securityruleauditresource_matrix_not_including_mandatory_parameters, "ResourceType"));
            }

            Garvovex.RulesEngine.Cache.ParsedRule? previewRule = null;

            // Missing refs become empty ones so the filter, selection and start reads below need
            // no null checks.
            auditParameters.ResourceRef ??= new AuditMatrixParametersResourceRef();
            auditParameters.SubjectRef ??= new AuditMatrixParametersResourceRef();

            // An unknown resource type name is rejected before any repository query runs.
            var resourceType = ModelRegistry.GetModelInterfaceType(auditParameters.ResourceType);
            if (resourceType == null)
            {
                throw new ValidationFailedException(new LocalizedResource(() => QRS.repository_core_resource_securityruleauditresource_matrix_not_a_valid_resource_type, auditParameters.ResourceType));
            }

            // The preview condition is parsed once and the same parsed rule is handed to every
            // rights lookup; its resource filter is left empty.
            if (auditParameters.PreviewRule is not null)
            {
                var rule = new SystemRule
                {
                    Rule = auditParameters.PreviewRule.Condition,
                    ResourceFilter = string.Empty,
                    Actions = 4294967295L
                };

                previewRule = _ruleParser.GetParsedRule(rule.ToRuleContainer());
            }

            var matrix = new List<AuditMatrixElement>();
            var outputSubjects = new Dictionary<Guid, AuditMatrixSubject>();
            var outputResources = new Dictionary<Guid, AuditMatrixResource>();
            // One nonzero OutputObjectsPrivileges value drives two things: repositories append
            // privileges to fetched objects, and the subject and resource output dictionaries get
            // filled.
            var outputPrivileges = auditParameters.OutputObjectsPrivileges != 0;
            // Materialised because the same resource list is passed again for every subject.
            var resources = GetResources(auditParameters.ResourceType,
                                             auditParameters.ResourceRef.ResourceFilter,
                                             outputPrivileges,
                                             auditParameters.OutputObjectsPrivileges, 
                                             selection: auditParameters.ResourceRef.Selection).ToList();
            
            // A single environment built from the request attributes is shared by all subject
            // checks.
            var environment = new Environment(auditParameters.EnvironmentAttributes);

            IEnumerable<IRepositoryObject> subjects;
            // Only these two subject types are supported; both queries order by name and honour
            // SubjectStart.
            if (subjectType == typeof(ServerNodeConfiguration))
            {
                subjects = GetServerNodesWithOffset(auditParameters.SubjectRef.ResourceFilter,
                    outputPrivileges,
                    auditParameters.OutputObjectsPrivileges, auditParameters.SubjectStart, auditParameters.SubjectRef.Selection);
            }
            else if (subjectType == typeof(User))
            {
                subjects = GetUsersWithOffset(auditParameters.SubjectRef.ResourceFilter,
                    outputPrivileges,
                    auditParameters.OutputObjectsPrivileges, auditParameters.SubjectStart, auditParameters.SubjectRef.Selection);
            }
            else
            {
                throw new ArgumentException("Unknown subject type " + subjectType);
            }

            var matrixSize = 0;

            Dictionary<string, PropertyInfo>? subjectProperties = null;
            Dictionary<string, PropertyInfo>? resourceProperties = null;

            // Only an explicit true enables the caching fetcher.
            var cachingResourceObjectFetcher = (_nodeConfig.RulesEngineObjectCaching == true)
                ? _cachingResourceObjectFetcherProvider()
                : null;

            foreach (var subject in subjects)
            {
                // Outer check stops fetching further subjects once the inner loop has reached the
                // limit, since the inner break only leaves that loop; an AuditLimit of 0 yields an
                // empty matrix.
                if (matrixSize >= auditParameters.AuditLimit)
                {
                    break;
                }

                foreach (var row in auditMatrixSupport.GetRightsForResources(resources,
                                                                             resourceType,
                                                                             auditParameters.Actions, 
                                                                             subject,
                                                                             environment,
                                                                             previewRule,
                                                                             cachingResourceObjectFetcher))
                {
                    if (matrixSize >= auditParameters.AuditLimit)
                    {
                        break;
                    }

                    // Item2, Item3 and Item4 are the allow, default-deny and explicit-deny masks;
                    // for example 5, 0 and 2 give an Audit of Allow=5 and ExplicitDeny=2, while 0,
                    // 0 and 0 drops the row.
                    if ((row.Item2 | row.Item3 | row.Item4) > 0)
                    {
                        var audit = new Dictionary<AuditActionResult, long>();
                        if (row.Item2 > 0)
                        {
                            audit.Add(AuditActionResult.Allow, row.Item2);
                        }

                        if (row.Item3 > 0)
                        {
                            audit.Add(AuditActionResult.DefaultDeny, row.Item3);
                        }

                        if (row.Item4 > 0)
                        {
                            audit.Add(AuditActionResult.ExplicitDeny, row.Item4);
                        }

                        // One element per kept subject and resource pair, keyed by their IDs.
                        matrix.Add(new AuditMatrixElement
                        {
                            SubjectId = subject.ID,
                            ResourceId = row.Item1.ID,
                            Audit = audit,
                        });

                        // A subject appears in many rows but is described only once, on its first
                        // kept row.
                        if (outputPrivileges && !outputSubjects.ContainsKey(subject.ID))
                        {
                            // Property lookups are resolved lazily and reused for all later
                            // subjects of the same type.
                            subjectProperties ??= CreatePropertyInfoList(auditParameters.SubjectProperties, subjectType);
                            outputSubjects.Add(subject.ID, new AuditMatrixSubject
                            {
                                SubjectProperties = CreatePropertyDictionary(subjectProperties, subject),
                                Privileges = CreatePrivilegesArray(subject)
                            });
                        }

                        if (outputPrivileges && !outputResources.ContainsKey(row.Item1.ID))
                        {
                            // Same lazy reuse as for subjects, keyed by the resolved resource
                            // interface type.
                            resourceProperties ??= CreatePropertyInfoList(auditParameters.ResourceProperties, resourceType);
                            outputResources.Add(row.Item1.ID, new AuditMatrixResource
                            {
                                ResourceProperties = CreatePropertyDictionary(resourceProperties, row.Item1),
                                Privileges = CreatePrivilegesArray(row.Item1)
                            });
                        }

                        // Counts kept rows only, so AuditLimit bounds matrix elements, not rows
                        // evaluated.
                        matrixSize++;
                    }
                }
            }

            return new AuditMatrix
            {
                Matrix = matrix,
                Subjects = outputSubjects,
                Resources = outputResources
            };
        }

        /// <summary>
        /// Keys are the lowercased names from CreatePropertyInfoList; values come from the support
        /// util's string read of each property.
        /// </summary>
        private Dictionary<string, string> CreatePropertyDictionary(Dictionary<string, PropertyInfo> subjectPropertyInfos, IRepositoryObject repositoryObject)
        {
            var dictionary = new Dictionary<string, string>();
            foreach (var subjectPropertyInfo in subjectPropertyInfos)
            {
                dictionary.Add(subjectPropertyInfo.Key, _auditResourceSupportUtil.GetStringProperty(subjectPropertyInfo.Value, repositoryObject));
            }
            return dictionary;
        }

        /// <summary>
        /// Objects that are not AbstractRepositoryRootObject yield null privileges.
        /// </summary>
        private static string[]? CreatePrivilegesArray(IRepositoryObject repositoryObject)
        {
            return (repositoryObject as AbstractRepositoryRootObject)?.Privileges;
        }

        /// <summary>
        /// Names are lowercased before lookup and deduplicated, so "Name" and "name" give one entry
        /// "name"; names with no match or with a non-string property are left out.
        /// </summary>
        private Dictionary<string, PropertyInfo> CreatePropertyInfoList(IEnumerable<string> propertyNames, Type type)
        {
            var propertyInfos = new Dictionary<string, PropertyInfo>();
            foreach(var propertyName in from name in propertyNames
                                        let propertyName = name.ToLowerInvariant()
                                        select propertyName)
            {
                var propertyInfo = _auditResourceSupportUtil.GetPropertyInfo(type, propertyName);
                if (propertyInfo != null 
                    && propertyInfo.PropertyType == typeof(string) 
                    && !propertyInfos.ContainsKey(propertyName)
                )
                {
                    propertyInfos.Add(propertyName, propertyInfo);    
                }
            }

            return propertyInfos;
        }

        private IEnumerable<IRepositoryObject> GetResources(string resourceType, string resourceFilter, bool appendPrivileges, long privilegesFilter, Guid selection = default)
        {
            var outputType = ModelRegistry.GetModelInterfaceType(resourceType);

            // Type.GetMethod(string) finds public methods only, which is why GetResourcesGeneric
            // is public; an overload of that name would make the lookup ambiguous.
            var queryMethodInfo = GetType().GetMethod(nameof(GetResourcesGeneric));
            var queryGeneric = queryMethodInfo.MakeGenericMethod(outputType);
            // The argument array must follow the generic method's parameter order, and the
            // optional selection has to be passed explicitly through reflection.
            return (IEnumerable<IRepositoryObject>)queryGeneric.Invoke(this, new object[] { resourceFilter, appendPrivileges, privilegesFilter, selection });
        }

        public IEnumerable<IRepositoryObject> GetResourcesGeneric<TResource>(string resourceFilter, bool appendPrivileges, long privilegesFilter, Guid selection = default) where TResource : class, IValidatable<TResource>, IRepositoryObject
        {
            // An empty filter string is passed as null; comparisons use the lower-case comparator.
            var filterExpression = _expressionBuilder.FromFilter<TResource>(string.IsNullOrEmpty(resourceFilter) ? null : resourceFilter, CaseComparator.Lower);

            var repository = _repositoryFactory.GetModelRepository<TResource>();
            // A nonzero selection ID switches to the selection query, which does not take
            // privilegesFilter.
            return selection != default
                ? repository.GetAllBySelection(selection, filterExpression, appendPrivileges)
                : repository.GetAll(filterExpression, appendPrivileges, privilegesFilter);
        }

        private IEnumerable<User> GetUsersWithOffset(string filter, bool appendPrivileges, long privilegesFilter, Guid userStartId = default, Guid selection = default)
        {
            var filterExpression = _expressionBuilder.FromFilter<User>(string.IsNullOrEmpty(filter) ? null : filter, CaseComparator.Lower);

            // Applied to the query: sorts by name and, when a start subject is given, keeps names
            // from that subject's name onward.
            Func<IQueryable<User>, IQueryable<User>> offsetFn = q =>
            {
                q = q.OrderBy(f => f.Name);

                if (userStartId != default)
                {
                    // The start ID is resolved to its name within the same ordered, filtered
                    // query.
                    var userStartName = q.Where(f => f.ID.Equals(userStartId)).Select(f => f.Name).FirstOrDefault();
                    // With start name "Carol", "Carol", "Dave" and a second "Carol" are kept while
                    // "Bob" is dropped, using current-culture comparison.
                    return q.Where(a => string.Compare(a.Name, userStartName, CultureInfo.CurrentCulture, CompareOptions.None) >= 0);
                }

                return q;
            };

            // Inactive users are excluded in both branches; the selection branch runs the offset
            // over the in-memory result via AsQueryable.
            return selection != default
                ? offsetFn(_repositoryFactory.GetModelRepository<User>().GetAllBySelection(selection, filterExpression, appendPrivileges).Where(f => f.Inactive == false).AsQueryable())
                : _repositoryFactory.GetModelRepository<User>().InnerGetAll(filterExpression, appendPrivileges, privilegesFilter, offsetFn).Where(f => f.Inactive == false);
        }

        /// <summary>
        /// Mirrors GetUsersWithOffset without the inactive filter; userStartId receives the
        /// request's SubjectStart.
        /// </summary>
        private IEnumerable<ServerNodeConfiguration> GetServerNodesWithOffset(string filter, bool appendPrivileges, long privilegesFilter, Guid userStartId = default, Guid selection = default)
        {
            var filterExpression = _expressionBuilder.FromFilter<ServerNodeConfiguration>(string.IsNullOrEmpty(filter) ? null : filter, CaseComparator.Lower);

            Func<IQueryable<ServerNodeConfiguration>, IQueryable<ServerNodeConfiguration>> offsetFn = q =>
            {
                q = q.OrderBy(f => f.Name);

                if (userStartId != default)
                {
                    var userStartName = q.Where(f => f.ID.Equals(userStartId)).Select(f => f.Name).FirstOrDefault();
                    return q.Where(a => string.Compare(a.Name, userStartName, CultureInfo.CurrentCulture, CompareOptions.None) >= 0);
                }

                return q;
            };

            // Nonzero selection uses the selection query plus the in-memory offset; otherwise the
            // offset is passed to InnerGetAll along with privilegesFilter.
            return selection != default
                ? offsetFn(_repositoryFactory.GetModelRepository<ServerNodeConfiguration>().GetAllBySelection(selection, filterExpression, appendPrivileges).AsQueryable())
                : _repositoryFactory.GetModelRepository<ServerNodeConfiguration>().InnerGetAll(filterExpression, appendPrivileges, privilegesFilter, offsetFn);
        }
    }
}
