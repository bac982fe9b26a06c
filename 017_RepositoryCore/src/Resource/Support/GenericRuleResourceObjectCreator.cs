/*
 * Turns a generic rule resource, whose authorization properties arrive as a name-to-value
 * dictionary, into an instance of a type emitted at runtime that implements IResourceObject and
 * has one object-typed property per name. CreateResource builds a string identifier from the
 * resource type name, the optional actions attribute type, the privileges filter and the property
 * names. It uses that identifier as the TypeMap key, so each emitted type is built once and then
 * reused. InstantiateResource then creates the object, sets its ID and copies each value in
 * through reflection, caching property lookups in PropertyInfoMap. Both caches last as long as the
 * creator instance.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public class GenericRuleResourceObjectCreator : IGenericRuleResourceObjectCreator
    {
        public GenericRuleResourceObjectCreator()
        {
            TypeMap = new ConcurrentDictionary<string, Type>();
            PropertyInfoMap = new ConcurrentDictionary<Tuple<Type, string>, PropertyInfo>();
        }

        private ConcurrentDictionary<string, Type> TypeMap { get; }
        private ConcurrentDictionary<Tuple<Type, string>, PropertyInfo> PropertyInfoMap { get; }

        public IResourceObject CreateResource(GenericRuleResourceObject resource, out Type resourceType)
        {
            // Passes no attribute type and a zero filter, so no actions attribute is emitted, but
            // the zero still becomes part of the cache identifier.
            return CreateResource(resource, null, 0, out resourceType);
        }

        public IResourceObject CreateResource(GenericRuleResourceObject resource, Type actionsAttributeType,
            long privilegesFilter, out Type resourceType)
        {
            var dynamicTypeIdentifier =
                GetUniqueDynamicResourceTypeIdentifier(resource, actionsAttributeType, privilegesFilter);

            // This runs before the cache lookup, so collection values are rejected even when a
            // matching type is already cached.
            if (resource.AuthorizationProperties.Values.OfType<ICollection>().Any())
                throw BackendException.BadRequest(() => "Collections are not supported as authorization properties in dynamic resource type",
                    null);

            // The factory ignores its key and captures the arguments; under concurrent calls
            // ConcurrentDictionary may run it more than once but keeps a single stored type.
            resourceType = TypeMap.GetOrAdd(dynamicTypeIdentifier,
                ri => CreateDynamicResourceType(resource, actionsAttributeType, privilegesFilter));

            return InstantiateResource(resource, resourceType);
        }

        private Type CreateDynamicResourceType(GenericRuleResourceObject resource,
            Type actionsAttributeType, long privilegesFilter)
        {
            if (resource.AuthorizationProperties.Values.OfType<ICollection>().Any())
                throw BackendException.BadRequest(() => "Collections are not supported as authorization properties in dynamic resource type",
                    null);

            var dynamicAssemblyName = Format.AsInvariant($"RulesEvaluationDynamicAssembly-{resource.ResourceType}");
            var dynamicTypeName = resource.ResourceType;

            var typeBuilder = TypeBuilderSupport.CreateType(dynamicAssemblyName,
                "RulesEvaluationDynamicModule", dynamicTypeName);

            if (actionsAttributeType != null)
            {
                // Applies the attribute through its constructor that takes one long argument,
                // passing privilegesFilter.
                TypeBuilderSupport.AddAttribute(typeBuilder, actionsAttributeType, new []{typeof(long), },  new object[] { privilegesFilter });
            }

            var securityAccessibleCustomAttribute =
                TypeBuilderSupport.CreateCustomAttribute(typeof(SecurityAccessibleAttribute), new Type[0], new object[0]);
            TypeBuilderSupport.AddInterfaceAndProperties(typeBuilder, typeof(IResourceObject),
                securityAccessibleCustomAttribute);

            foreach (var propertyName in resource.AuthorizationProperties.Keys)
            {
                // Declaring every property as object lets a value of any runtime type be assigned
                // in InstantiateResource.
                TypeBuilderSupport.CreateAutoImplementedProperty(typeBuilder, propertyName, typeof(object),
                    securityAccessibleCustomAttribute, null);
            }

            return typeBuilder.CreateType();
        }

        private IResourceObject InstantiateResource(GenericRuleResourceObject resource, Type resourceType)
        {
            if (!(Activator.CreateInstance(resourceType) is IResourceObject resourceObject))
                throw BackendException.InternalServerError(() => Format.AsInvariant($"Failed to instantiate resource of type: {resourceType.Name}"),
                    null);

            resourceObject.ID = resource.EvaluationId;

            foreach (var property in resource.AuthorizationProperties)
            {
                // A null result means the type cached under this identifier does not declare this
                // key.
                var resourceProperty = GetPropertyInfo(resourceType, property.Key);

                if (resourceProperty == null)
                    throw BackendException.BadRequest(
                        () => Format.AsInvariant($"Did not find expected property {property.Key} in dynamic resource type {resourceType.Name}. Inconsistent property definitions in request."),
                        null);

                resourceProperty.SetValue(resourceObject, property.Value);
            }

            return resourceObject;
        }

        private PropertyInfo GetPropertyInfo(Type type, string propertyName)
        {
            var key = Tuple.Create(type, propertyName);
            // Null lookups are cached too; two threads that miss at the same time both reflect and
            // write the same value.
            if (!PropertyInfoMap.TryGetValue(key, out var propertyInfo))
            {
                propertyInfo = type.GetProperty(propertyName,
                    BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
                PropertyInfoMap[key] = propertyInfo;
            }

            return propertyInfo;
        }

        private static string GetUniqueDynamicResourceTypeIdentifier(GenericRuleResourceObject resource,
            Type actionsAttributeType, long privilegesFilter)
        {
            var resourceType = resource.ResourceType;
            var actionsTypeString = actionsAttributeType?.ToString();
            // Keys are joined in dictionary order with no separator. With type "Doc", no
            // attribute, filter 0 and keys Owner and Site, the identifier is "Doc0OwnerSite"; a
            // null attribute string adds nothing.
            var keysString = resource.AuthorizationProperties.Keys.Aggregate("", (current, key) => current + key);

            return resourceType + actionsTypeString + privilegesFilter.AsInvariant() + keysString;
        }
    }
}
