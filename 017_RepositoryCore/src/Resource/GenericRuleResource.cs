/*
 * Works out which actions each subject may perform on each requested hosted resource, using the
 * generic rule engine. Subjects come either as inline descriptions turned into resource objects or
 * as references read from the repository, and both are grouped by model interface type. Hosted
 * resources are read lazily, one type at a time. For each resource the engine returns a bitmask
 * per subject, which is turned into action names and placed in a per-subject, per-type table built
 * beforehand. Optional extra property values are read through compiled getters cached across
 * calls, and the table is then flattened into response items.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Support;
using Repository.Core.Security.RulesEngine;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;

namespace Repository.Core.Resource
{
    [Resource(HostInServerTypes = RepositoryConstants.ServerPermissions.CentralMn | RepositoryConstants.ServerPermissions.CentralPg)]
    internal class GenericRuleResource : IGenericRuleResource
    {
        private readonly IGenericRuleEngine _genericRuleEngine;
        private readonly IDynamicModelRepository _dynamicModelRepository;
        private readonly IGenericRuleResourceObjectCreator _resourceObjectCreator;
        /// <summary>
        /// Compiled getters keyed by (resource type name, DataMember name); when no property
        /// matches, a null is cached, so later requests for that name fail without another
        /// reflection pass.
        /// </summary>
        private readonly ConcurrentDictionary<Tuple<string, string>, Delegate> _propertyValueGetters;

        public GenericRuleResource(IGenericRuleEngine genericRuleEngine, IDynamicModelRepository dynamicModelRepository, IGenericRuleResourceObjectCreator resourceObjectCreator)
        {
            _propertyValueGetters = new ConcurrentDictionary<Tuple<string, string>, Delegate>();
            _genericRuleEngine = genericRuleEngine;
            _dynamicModelRepository = dynamicModelRepository;
            _resourceObjectCreator = resourceObjectCreator;
        }

        [RESTMethodLogging(Service = GarvovexService.qrs
            , UseCase = UseCase.QRS_GenericRule_Evaluate
            , SecurityClassType = SecurityClass.QRS_Security_Rule
            , AuditSecurityLog = true)]
        public List<GenericRuleEvaluationResponseItem> Evaluate(GenericRuleEvaluationRequest evaluationRequest)
        {
            ValidateRequest(evaluationRequest);

            Dictionary<Type, List<IResourceObject>> subjectMap;
            // An empty list comes back when neither subject list has entries, or when none of the
            // hosted subjects could be found.
            if (!TryCreateSubjectMap(evaluationRequest, out subjectMap) || !subjectMap.Any())
            {
                return new List<GenericRuleEvaluationResponseItem>();
            }

            // The requested privilege names become one bitmask, which the engine tests against
            // each subject.
            var requiredActions = GenericRuleActionHelper.ActionsToLong(evaluationRequest.Privileges);
            var resourcePropertyNames = GetAdditionalPropertyNames(evaluationRequest);

            // Every subject ID gets an empty list for each requested resource type up front, so
            // the indexing below cannot miss a key and subjects with no matches still appear in
            // the response.
            var evaluationResults = CreateEmptyEvaluationResults(evaluationRequest, subjectMap);

            // Lazily enumerated, so repository reads and unknown-type errors happen as this loop
            // advances.
            var hostedResources = FetchResources(evaluationRequest.HostedResources);

            foreach (var resourceTypeResources in hostedResources)
            {
                var resourceType = resourceTypeResources.Item1;
                foreach (var resource in resourceTypeResources.Item3)
                {
                    // Read once per resource, and the same dictionary instance is shared by every
                    // subject's result for that resource.
                    var additionalPropertyValues = GetAdditionalPropertyValues(resourcePropertyNames, resourceType, resource);
                    var subjectRights = _genericRuleEngine.GetSubjectRights(subjectMap, resource, resourceType, requiredActions);

                    foreach (var subjectRight in subjectRights)
                    {
                        var subject = subjectRight.Item1;
                        var privileges = subjectRight.Item2;
                        // A zero bitmask means no rights; such entries are kept only when
                        // ExcludeUnprivileged is false.
                        if (privileges != 0 || !evaluationRequest.ExcludeUnprivileged)
                        {
                            evaluationResults[subject.ID][resourceType].Add(new GenericRuleEvaluationResult
                            {
                                Id = resource.ID,
                                Privileges = GenericRuleActionHelper.BitmaskToActions(privileges).ToArray(),
                                AdditionalProperties = additionalPropertyValues
                            });
                        }
                    }
                }
            }

            return TranslateEvaluationResults(evaluationResults);
        }

        private static void ValidateRequest(GenericRuleEvaluationRequest evaluationRequest)
        {
            if (evaluationRequest == null)
            {
                throw BackendException.BadRequest(() => "No evaluation request provided");
            }
            if (evaluationRequest.Subjects != null
                && evaluationRequest.Subjects.Any()
                && evaluationRequest.HostedSubjects != null
                && evaluationRequest.HostedSubjects.Any())
            {
                throw BackendException.BadRequest(() => "Both hosted and non-hosted subjects provided");
            }
            if (evaluationRequest.Subjects != null && evaluationRequest.Subjects.Any())
            {
                var evaluationIds = new HashSet<Guid>();
                // HashSet.Add returns false on a repeat, so IDs A, B, A stop at the third entry
                // and throw.
                if (evaluationRequest.Subjects.Any(x => !evaluationIds.Add(x.EvaluationId)))
                {
                    throw BackendException.BadRequest(() => "Duplicate evaluationId in request subjects");
                }
            }

            if (evaluationRequest.AdditionalResourceProperties != null)
            {
                // With no hosted resources the set is empty, so any additional-property entry is
                // rejected.
                var resourceTypeNames = new HashSet<string>(evaluationRequest.HostedResources?.Select(x => x.ResourceType) ?? Enumerable.Empty<string>());
                if (evaluationRequest.AdditionalResourceProperties.Any(x => !resourceTypeNames.Contains(x.ResourceType)))
                {
                    throw BackendException.BadRequest(() => "Resource type specified for additional resource properties is not among the provided hosted resource types");
                }
            }
        }

        /// <summary>
        /// Inline subjects are tried first and hosted subjects second; validation keeps both from
        /// being present. Returns false only when both lists are null or empty.
        /// </summary>
        private bool TryCreateSubjectMap(GenericRuleEvaluationRequest evaluationRequest, out Dictionary<Type, List<IResourceObject>> subjectMap)
        {
            subjectMap = null;
            if (evaluationRequest.Subjects != null && evaluationRequest.Subjects.Any())
            {
                subjectMap = new Dictionary<Type, List<IResourceObject>>();
                foreach (var genericSubject in evaluationRequest.Subjects)
                {
                    Type subjectType;
                    // The creator reports the interface type, which becomes the grouping key.
                    var subject = _resourceObjectCreator.CreateResource(genericSubject, out subjectType);
                    if (subjectMap.ContainsKey(subjectType))
                    {
                        subjectMap[subjectType].Add(subject);
                    }
                    else
                    {
                        subjectMap[subjectType] = new List<IResourceObject> { subject };
                    }
                }
                return true;
            }
            if (evaluationRequest.HostedSubjects != null && evaluationRequest.HostedSubjects.Any())
            {
                // Item2 is the model interface type; types whose lookups found nothing are
                // dropped, so the map can end up empty.
                subjectMap = FetchResources(evaluationRequest.HostedSubjects)
                    .Select(x => Tuple.Create(x.Item2, x.Item3.ToList()))
                    .Where(x => x.Item2.Any())
                    .ToDictionary(x => x.Item1, x => x.Item2);
                return true;
            }
            return false;
        }

        private static Dictionary<Guid, Dictionary<string, List<GenericRuleEvaluationResult>>> CreateEmptyEvaluationResults(GenericRuleEvaluationRequest evaluationRequest, Dictionary<Type, List<IResourceObject>> subjectMap)
        {
            var evaluationResults = new Dictionary<Guid, Dictionary<string, List<GenericRuleEvaluationResult>>>();
            // Subjects from every type are flattened into one ID sequence; a repeated ID replaces
            // its earlier entry rather than throwing.
            foreach (var subjectId in subjectMap.Values.SelectMany(x => x.Select(resource => resource.ID)))
            {
                var subjectResults = evaluationResults[subjectId] = new Dictionary<string, List<GenericRuleEvaluationResult>>();
                foreach (var resourceType in evaluationRequest.HostedResources.Select(x => x.ResourceType).Distinct())
                {
                    subjectResults[resourceType] = new List<GenericRuleEvaluationResult>();
                }
            }

            return evaluationResults;
        }

        /// <summary>
        /// Yields one tuple per distinct type name: the name, its model interface type and the
        /// matching objects.
        /// </summary>
        private IEnumerable<Tuple<string, Type, IEnumerable<IResourceObject>>> FetchResources(IEnumerable<GenericRuleResourceIdentifiers> hostedResources)
        {
            foreach (var resourceTypeIdIdentifiers in hostedResources.GroupBy(x => x.ResourceType))
            {
                var resourceTypeName = resourceTypeIdIdentifiers.Key;
                var resourceType = GetHostedResourceType(resourceTypeName);

                // If any entry for the type has an empty Ids list, every object of that type is
                // read. Otherwise the IDs are unioned and deduplicated and each is looked up, with
                // missing ones dropped. For example, entries [1,2] and [2,3] fetch 1, 2 and 3,
                // while [1] and [] fetch all.
                var hostedObjects = resourceTypeIdIdentifiers.Any(x => !x.Ids.Any())
                    ? GetRepositoryObjects(resourceType)
                    : resourceTypeIdIdentifiers.SelectMany(x => x.Ids)
                        .Distinct()
                        .Select(id => GetRepositoryObject(resourceType, id))
                        .Where(resource => resource != null);
                yield return Tuple.Create(resourceTypeName, resourceType, hostedObjects.Cast<IResourceObject>());
            }
        }

        private static Type GetHostedResourceType(string resourceType)
        {
            Type modelType;
            if (!ModelRegistry.TryGetModelInterfaceType(resourceType, ModelKind.OmniDb, out modelType))
            {
                // Because FetchResources is lazy, this is thrown during enumeration rather than
                // when FetchResources is called.
                throw BackendException.BadRequest(() => $"Unknown resource type: {resourceType}");
            }
            return modelType;
        }

        private IEnumerable<IRepositoryObject> GetRepositoryObjects(Type resourceType)
        {
            return _dynamicModelRepository.GetAll(resourceType, null, false);
        }

        private IRepositoryObject GetRepositoryObject(Type resourceType, Guid id)
        {
            return _dynamicModelRepository.GetOrDefault(resourceType, id);
        }

        /// <summary>
        /// Entries sharing a resource type have their Properties merged and deduplicated. The
        /// result is null when no extra properties were requested.
        /// </summary>
        private static Dictionary<string, string[]> GetAdditionalPropertyNames(GenericRuleEvaluationRequest evaluationRequest)
        {
            var propertyNames = evaluationRequest.AdditionalResourceProperties;
            if (propertyNames == null)
            {
                return null;
            }
            return propertyNames
                .GroupBy(x => x.ResourceType)
                .ToDictionary(x => x.Key, x => x.SelectMany(y => y.Properties).Distinct().ToArray());
        }

        /// <summary>
        /// Returns null when the type has no requested properties; otherwise maps each requested
        /// name to its value on this resource.
        /// </summary>
        private Dictionary<string, object> GetAdditionalPropertyValues(IReadOnlyDictionary<string, string[]> propertyNames, string resourceTypeName, IResourceObject resource)
        {
            if (propertyNames != null && propertyNames.ContainsKey(resourceTypeName))
            {
                return propertyNames[resourceTypeName].ToDictionary(x => x, propertyName =>
                {
                    // The getter is built from the runtime type of the first resource seen under
                    // this type name and is reused for every later resource under that name.
                    var propertyValueGetter = _propertyValueGetters.GetOrAdd(Tuple.Create(resourceTypeName, propertyName), _ => CreatePropertyValueGetter(resource.GetType(), propertyName));
                    if (propertyValueGetter == null)
                    {
                        throw BackendException.BadRequest(() => $"Additional resource property {propertyName} for resource type {resourceTypeName} does not exist");
                    }
                    return propertyValueGetter.DynamicInvoke(resource);
                });
            }
            return null;
        }

        private static Delegate CreatePropertyValueGetter(Type resourceType, string propertyName)
        {
            // Properties are matched by the Name set on their DataMember attribute, not by their
            // CLR name, so a property without that attribute or name is never found.
            var propertyInfoName = resourceType.GetProperties()
                .FirstOrDefault(propertyInfo => propertyInfo.GetCustomAttributes(typeof(DataMemberAttribute), false)
                    .Cast<DataMemberAttribute>().FirstOrDefault()?.Name == propertyName)?.Name;
            if (propertyInfoName == null)
            {
                return null;
            }
            var parameterExpression = Expression.Parameter(resourceType);
            // The compiled lambda takes the concrete resource type and returns the property value;
            // it is invoked through DynamicInvoke.
            return Expression.Lambda(Expression.Property(parameterExpression, propertyInfoName), parameterExpression).Compile();
        }

        /// <summary>
        /// One response item per subject, each with one entry per requested resource type,
        /// including empty lists.
        /// </summary>
        private static List<GenericRuleEvaluationResponseItem> TranslateEvaluationResults(Dictionary<Guid, Dictionary<string, List<GenericRuleEvaluationResult>>> evaluationResults)
        {
            var result = new List<GenericRuleEvaluationResponseItem>();
            foreach (var evaluationResult in evaluationResults)
            {
                result.Add(new GenericRuleEvaluationResponseItem
                {
                    EvaluationId = evaluationResult.Key,
                    Result = evaluationResult.Value.Select(x => new GenericRuleEvaluationResourceTypeResults
                    {
                        ResourceType = x.Key,
                        Resources = x.Value
                    }).ToList()
                });
            }
            return result;
        }
    }
}
