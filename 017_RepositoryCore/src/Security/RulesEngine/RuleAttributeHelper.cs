/*
 * Builds the vocabulary that security rules can reference: the attribute paths reachable from a
 * resource type, and the distinct values an attribute takes, optionally narrowed by a text filter.
 * GetAccessibleAttributes walks public properties recursively and drops those the accessibility
 * checker rejects. For User and resource root types it also adds $user/$resource directory and
 * user-id entries, and for User it adds @-prefixed custom property entries.
 * GetDistinctAttributeValues resolves a dot-separated path and picks the value source: custom
 * property choices, referenced roles, user attribute values, enum names, true/false, or repository
 * values through GetDistinctPropertyValues. Every repository read goes through WrappedGetAll,
 * which narrows the query to a selection when a selection id is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.Interfaces;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Security.RulesEngine
{
    internal class RuleAttributeHelper : IRuleAttributeHelper
    {
        /// <summary>
        /// Important that it's the essential class (and not UserRole), otherwise not found by PropertyInfoCache and not detected to contain properties.
        /// </summary>
        private static readonly PropertyInfo _userRolesProperty = PropertyInfoCache.GetProperty<User>("Roles");

        private readonly IRulesEngineUtil _rulesEngineUtil;
        private readonly ISecurityAttributeAccessibilityChecker _accessibilityChecker;
        private readonly IModelRepository<CustomPropertyDefinition> _customPropertyDefinitionRepository;
        private readonly IModelRepository<User> _userRepository;
        private readonly IRepositoryFactoryFacade _repositoryFactory;

        public RuleAttributeHelper(IRulesEngineUtil rulesEngineUtil,
            ISecurityAttributeAccessibilityChecker accessibilityChecker,
            IModelRepository<CustomPropertyDefinition> customPropertyDefinitionRepository,
            IModelRepository<User> userRepository,
            IRepositoryFactoryFacade repositoryFactory)
        {
            _rulesEngineUtil = rulesEngineUtil;
            _accessibilityChecker = accessibilityChecker;
            _customPropertyDefinitionRepository = customPropertyDefinitionRepository;
            _userRepository = userRepository;
            _repositoryFactory = repositoryFactory;
        }

        /// <summary>
        /// Every step sits inside a catch-all, so a failure during resolution or query setup
        /// returns an empty sequence instead of throwing. filterSubstring must not be null, and an
        /// empty filter means no filtering. Values are matched by prefix unless contains is true,
        /// in which case they are matched by substring. A non-default selection restricts every
        /// repository read below.
        /// </summary>
        public IEnumerable<string> GetDistinctAttributeValues(Type resourceType, string attributeName, string filterSubstring, bool contains = false, Guid selection = default)
        {
            try
            {
                filterSubstring = filterSubstring.ToLowerInvariant();
                Func<string, bool> filter = null;
                // filter stays null for an empty substring, so the branches below return the whole
                // source instead of applying a predicate.
                if (filterSubstring.Length > 0)
                {
                    filter = f => contains ? f.ToLowerInvariant().Contains(filterSubstring) : f.ToLowerInvariant().StartsWith(filterSubstring, StringComparison.CurrentCultureIgnoreCase);
                }

                // Find "nested" Type in case the attributeName is dot separated (e.g. Tag.TagName or User.UserAttribute.AttributeType)
                var filterParts = attributeName.Split('.');
                // Every segment except the last names a navigation property. For
                // 'attributes.attributeValue', the loop moves to the type of Attributes, and the
                // last segment is looked up on that type. Single throws when zero or several
                // properties match case-insensitively, and the catch turns that into an empty
                // result.
                for (int i = 0; i < filterParts.Length - 1; i++)
                {
                    DebugUtil.Assert(resourceType != null, "resourceType != null");
                    resourceType = resourceType.GetProperties().Single(f => f.Name.Equals(filterParts[i], StringComparison.OrdinalIgnoreCase)).PropertyType;
                    if (resourceType.IsGenericType)
                    {
                        // Only List<T> and IList<T> are unwrapped to their element type. Other
                        // generic collections stay as they are, so the next segment is looked up
                        // on the collection type itself.
                        if (resourceType.GetGenericTypeDefinition() == typeof(List<>) || resourceType.GetGenericTypeDefinition() == typeof(IList<>))
                        {
                            resourceType = resourceType.GetGenericArguments().First();
                        }
                    }
                    // A type whose name contains 'Condensed' is swapped for the type whose
                    // assembly-qualified name has that text removed. Type.GetType gives null when
                    // no such type exists, and the following lookups then fail.
                    if (resourceType.Name.Contains("Condensed"))
                    {
                        var assemblyQualifiedName = resourceType.AssemblyQualifiedName;
                        DebugUtil.Assert(assemblyQualifiedName != null, "assemblyQualifiedName != null");
                        resourceType = Type.GetType(assemblyQualifiedName.Replace("Condensed", ""));
                    }
                }

                DebugUtil.Assert(resourceType != null, "resourceType != null");
                var attr = filterParts.Last();
                // A leading '@' marks a custom property. The rest of the name is matched
                // case-insensitively against definition names, and that definition's ChoiceValues
                // are returned. Single requires exactly one definition with that name.
                if (attr.StartsWith("@", StringComparison.OrdinalIgnoreCase))
                {
                    attr = attr.Substring(1).ToLowerInvariant();
                    var customProperty = WrappedGetAll(_customPropertyDefinitionRepository, x => x.Name.ToLower() == attr, selection).ToList().Single();
                    return (filter != null ? customProperty.ChoiceValues.Where(filter) : customProperty.ChoiceValues);
                }

                var prop = resourceType.GetProperties().SingleOrDefault(f => f.Name.Equals(attr, StringComparison.OrdinalIgnoreCase));
                // For User types, Roles is answered from the rules engine's referenced roles. A
                // name that matches no real property is treated as a user attribute type, and its
                // values are collected from users.
                if (typeof(User).IsAssignableFrom(resourceType))
                {
                    if (prop == _userRolesProperty)
                    {
                        return (filter != null ? _rulesEngineUtil.GetReferencedUserRoles().Where(filter) : _rulesEngineUtil.GetReferencedUserRoles());
                    }
                    if (prop == null)
                    {
                        attr = attr.ToLowerInvariant();
                        // The repository predicate narrows the query to users that own a matching
                        // attribute. The in-memory Where repeats the test per attribute because
                        // those users may also hold other attributes whose values must not be
                        // returned.
                        if (contains)
                        {
                            return WrappedGetAll(_userRepository, x => x.Attributes.Any(f => f.AttributeType.ToLower() == attr && f.AttributeValue.ToLower().Contains(filterSubstring)),
                                    selection)
                                .SelectMany(x => x.Attributes)
                                .Where(f => f.AttributeType.ToLowerInvariant() == attr && f.AttributeValue.ToLowerInvariant().Contains(filterSubstring))
                                .Select(x => x.AttributeValue)
                                .Distinct();
                        }
                        return WrappedGetAll(_userRepository, x => x.Attributes.Any(f => f.AttributeType.ToLower() == attr && f.AttributeValue.ToLower().StartsWith(filterSubstring)),
                                selection)
                            .SelectMany(x => x.Attributes)
                            .Where(f => f.AttributeType.ToLowerInvariant() == attr && f.AttributeValue.ToLowerInvariant().StartsWith(filterSubstring, StringComparison.CurrentCultureIgnoreCase))
                            .Select(x => x.AttributeValue)
                            .Distinct();
                    }
                }

                // Enums yield their member names and bool yields two fixed literals, with no
                // query. The bool case ignores the filter. Other properties go through
                // GetDistinctPropertyValues bound by reflection with resourceType as T, so
                // resourceType must satisfy that method's constraints or Invoke throws.
                if (prop != null)
                {
                    if (prop.PropertyType.IsEnum)
                    {
                        return filter != null ? Enum.GetNames(prop.PropertyType).Where(filter) : Enum.GetNames(prop.PropertyType);
                    }
                    if (prop.PropertyType == typeof(bool)) return new List<string> { "true", "false" };

                    return (IEnumerable<string>)GetType().GetMethod(nameof(GetDistinctPropertyValues)).MakeGenericMethod(resourceType).Invoke(this, new object[] { prop, filterSubstring, contains, selection });
                }
            }
            catch
            {
                // ignored
            }
            // Reached when prop is null for a non-User type, or when any step threw.
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// For string properties, the filter becomes part of the repository predicate as
        /// property.ToLower().Contains or StartsWith(filterSubstring), so filterSubstring must
        /// already be lower case, as the caller provides it. Other types load every object, project
        /// the property, turn each value into a string and filter in memory. Deduplication works on
        /// those strings, so two objects holding 5 give a single '5'.
        /// </summary>
        public IEnumerable<string> GetDistinctPropertyValues<T>(PropertyInfo property, string filterSubstring, bool contains, Guid selection = default) where T : class, IValidatable<T>, IRepositoryObject
        {
            // Two separate parameter expressions let the predicate lambda and the projection
            // lambda each bind their own parameter.
            var pred = Expression.Parameter(typeof(T));
            var resultAccessor = Expression.Parameter(typeof(T));
            if (property.PropertyType == typeof(string))
            {
                return WrappedGetAll(_repositoryFactory.GetModelRepository<T>(), Expression.Lambda<Func<T, bool>>(
                            contains
                            ? Expression.Call(Expression.Call(Expression.Property(pred, property), "ToLower", null), "Contains", null, Expression.Constant(filterSubstring))
                            : Expression.Call(Expression.Call(Expression.Property(pred, property), "ToLower", null), "StartsWith", null, Expression.Constant(filterSubstring)), pred)
                            , selection)
                        .Select(Expression.Lambda(Expression.Property(resultAccessor, property), resultAccessor)).Cast<object>().Select(x => x.ToString()).Distinct();
            }

            // Filtering runs after Distinct on the string forms. An empty filterSubstring keeps
            // every value because StartsWith("") is true.
            return WrappedGetAll(_repositoryFactory.GetModelRepository<T>(), null, selection).Select(Expression.Lambda(Expression.Property(resultAccessor, property), resultAccessor)).Cast<object>()
                        .Select(x => x.ToString()).Distinct().Where(f => contains ? f.ToLowerInvariant().Contains(filterSubstring) : f.ToLowerInvariant().StartsWith(filterSubstring, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// The default Guid means no selection, and the whole repository is queried. Any other
        /// value queries only objects in that selection. predicate may be null in both cases.
        /// </summary>
        private static IEnumerable<T> WrappedGetAll<T>(IModelRepository<T> repository, Expression<Func<T, bool>> predicate = null, Guid selection = default) where T : class, IValidatable<T>, IRepositoryObject
        {
            return selection == default
               ? repository.GetAll(predicate)
               : repository.GetAllBySelection(selection, predicate);
        }

        /// <summary>
        /// The result is produced lazily, so properties are inspected and queries run only as the
        /// caller enumerates. One visited set is shared by the whole recursion.
        /// </summary>
        public IEnumerable<string> GetAccessibleAttributes(Type resourceType, bool includeDynamicAttributes = true)
        {
            DebugUtil.Assert(resourceType != null, "resourceType != null");

            return GetAccessibleAttributes(resourceType, new HashSet<Tuple<PropertyInfo, Type>>(), includeDynamicAttributes);
        }

        private IEnumerable<string> GetAccessibleAttributes(Type resourceType, ISet<Tuple<PropertyInfo, Type>> visitedTypes,
            bool includeDynamicAttributes)
        {
            foreach (var property in resourceType.GetProperties())
            {
                var restrictedAttribute =
                    (RulesEngineRestrictedAttribute) property.GetCustomAttribute(typeof(RulesEngineRestrictedAttribute));
                // A rejected property is dropped together with every path beneath it.
                if (!_accessibilityChecker.AttributeIsAccessible(resourceType, property.Name, restrictedAttribute))
                    continue;

                var dataMemberName = GetDataMemberName(property);

                // User.Roles is emitted as the fixed name 'roles' and is not descended into.
                if (property.DeclaringType == typeof(User) && property == _userRolesProperty)
                {
                    yield return "roles";
                }
                else
                {
                    // The visited key pairs the property with its type, so each property is
                    // expanded at most once per top-level call. This stops self-referencing types
                    // from recursing forever, and a property reached again by another route is not
                    // listed twice.
                    var visitedType = new Tuple<PropertyInfo, Type>(property, property.PropertyType);
                    if (visitedTypes.Contains(visitedType))
                        continue;

                    visitedTypes.Add(visitedType);

                    // A data member name starting with '__' hides the property and all of its
                    // children.
                    if (!dataMemberName.StartsWith("__"))
                    {
                        yield return dataMemberName;

                        var propertyType = property.PropertyType;
                        // Generic enumerables are descended through their first type argument. A
                        // List<X> property named 'items' yields 'items.' followed by each path of
                        // X.
                        if (propertyType.IsGenericType && typeof(System.Collections.IEnumerable).IsAssignableFrom(propertyType))
                        {
                            propertyType = propertyType.GetGenericArguments().FirstOrDefault();

                            if (propertyType == null)
                                continue;
                        }

                        // Children are prefixed with the parent's data member name, which gives
                        // dotted paths of the form GetDistinctAttributeValues resolves.
                        foreach (var attributeName in GetAccessibleAttributes(propertyType, visitedTypes, includeDynamicAttributes)) 
                            yield return $"{dataMemberName}.{attributeName}";
                    }
                }
            }

            // If we are checking for dynamic properties, we are checking the potential filtering of objects that could have custom properties.
            // These should not be possible to include in a rule, and would make the function indeterministic and dependent upon continuous
            // cleanup of custom property values in persistance.

            if (!includeDynamicAttributes)
                yield break;

            // Only User and IResourceRootObject types get the $user and $resource entries. Their
            // directories come from GetDistinctAttributeValues on '<name>.userDirectory', which
            // yields nothing when that path does not resolve.
            foreach (var dynamicProperty in typeof(User) == resourceType || typeof(IResourceRootObject).IsAssignableFrom(resourceType)
                ? new[] { "user", "resource" }
                : Enumerable.Empty<string>())
            {
                yield return $"${dynamicProperty}";
                foreach (var value in
                    GetDistinctAttributeValues(resourceType, $"{dynamicProperty}.userDirectory", "")
                        .Select(f => f.ToLower()))
                {
                    yield return $"${dynamicProperty}.userDirectory:{value}";
                    // Users are matched by lower-cased directory because value was lower-cased
                    // above. Directory 'CORP' gives '$user.userDirectory:corp', then one
                    // '.userId:<id>' entry per user in it.
                    foreach (var userId in
                        WrappedGetAll(_userRepository).Where(x => x.UserDirectory.ToLower() == value)
                            .Select(x => x.UserId.ToLower()))
                    {
                        yield return $"${dynamicProperty}.userDirectory:{value}.userId:{userId}";
                    }
                }

                foreach (var value in GetDistinctAttributeValues(resourceType, $"{dynamicProperty}.userId", ""))
                    yield return $"${dynamicProperty}.userId:{value}";
            }

            // The custom property entries below are produced for User only.
            if (typeof(User) != resourceType)
                yield break;

            // attr holds the lower-cased data member names of User properties that pass
            // FilterByAttributes. In the first pass, a custom property whose name equals one of
            // these is skipped.
            var lookup = _customPropertyDefinitionRepository.GetAll();
            var attr = typeof(User).GetProperties().Where(_accessibilityChecker.FilterByAttributes).Select(f => GetDataMemberName(f).ToLowerInvariant()).ToList();
            foreach (var c in lookup)
            {
                if (attr.Contains(c.Name.ToLowerInvariant())) continue;
                yield return "@" + c.Name.ToLowerInvariant();
                foreach (var value in c.ChoiceValues)
                {
                    // Find users having the custom property value... can't have too many user values per choice I guess
                    var props = typeof(User).GetProperties().Where(_accessibilityChecker.FilterByAttributes).Select(GetDataMemberName).ToList();
                    // For each choice value, every user and every filtered property is read by
                    // reflection. A value that, cast to Int32, equals the definition's ID yields
                    // '@name:userid:value'.
                    foreach (var u in _userRepository.GetAll())
                    {
                        foreach (var s in props)
                        {
                            var val = u.GetType().GetProperty(s)?.GetValue(u);
                            if (ReferenceEquals(val, null) || !c.ID.Equals((Int32)val)) continue;
                            var customValue = "@" + c.Name.ToLowerInvariant() + ":" + u.UserId.ToLowerInvariant() + ":" + value;
                            yield return customValue;
                        }
                    }
                }
            }

            // The second pass emits each custom property name again. Per choice value, it adds one
            // '@name:userid:value' entry for each user attribute whose type equals '@'+name and
            // whose value equals the choice, both compared case-insensitively, so a name can
            // appear from both passes.
            foreach (var c in lookup)
            {
                if (attr.Contains("@" + c.Name.ToLowerInvariant())) continue;
                yield return "@" + c.Name.ToLowerInvariant();
                foreach (var value in c.ChoiceValues)
                {
                    // Find users having the custom property value... can't have too many user values per choice I guess
                    var userAttributes = _userRepository.GetAll().SelectMany(f => f.Attributes).ToList();
                    foreach (var attribute in userAttributes.Where(attribute => attribute.AttributeType.ToUpper()
                                                                                    .Equals("@" + c.Name.ToUpper()) &&
                                                                                attribute.AttributeValue.ToLower()
                                                                                    .Equals(value.ToLower())))
                    {
                        // The owning user is found by attribute ID. When no user owns it,
                        // SingleOrDefault leaves the user-id part empty.
                        var customValue = "@" + c.Name.ToLowerInvariant() + ":" + _userRepository
                                                .GetAll(user =>
                                                    user.Attributes.Any(x => x.ID == attribute.ID))
                                                .SingleOrDefault()?.UserId.ToLowerInvariant() + ":" + value;
                        yield return customValue;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the DataMemberAttribute name when one is present, otherwise the CLR property name.
        /// A DataMember with no Name set returns null here.
        /// </summary>
        private string GetDataMemberName(PropertyInfo property)
        {
            var attributes = property.GetCustomAttributes(typeof(DataMemberAttribute), false).FirstOrDefault() as DataMemberAttribute;
            return attributes == null ? property.Name : attributes.Name;
        }
    }
}
