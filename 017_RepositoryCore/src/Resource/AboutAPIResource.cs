/*
 * Serves data that describes the API: a formatted listing of the public REST methods, the default
 * entity of each default resource, the model relations, and the enum types used by model
 * properties. The route data lives in static state that Initialize copies from the REST engine
 * configuration. Initialize must therefore run before GetDescription is called on any instance.
 * The other methods read the model registry or the injected provider on each call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Repository.Core.Resource.Common;
using Repository.Domain;
using Repository.Domain.Model;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System.Reflection;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Holds one default entity typed as its runtime type T, while the explicit
    /// IDefaultEntityWrapper member hands the same entity out as object.
    /// </summary>
    internal class DefaultEntityWrapper<T> : IDefaultEntityWrapper
    {
        public DefaultEntityWrapper(T entity)
        {
            Entity = entity;
        }

        public T Entity { get; }

        object IDefaultEntityWrapper.Entity => Entity;
    }

    internal class AboutAPIResource : IAboutAPIResource
    {
        private readonly Func<IList<IDefaultResource>> _defaultResourcesProvider;

        private static string ServerRootPath { get; set; }

        /// <summary>
        /// Static, so one Initialize call serves every instance; until that call this is null and
        /// GetDescription throws NullReferenceException.
        /// </summary>
        private static ReadOnlyCollection<ParsedMethod> ParsedMethods { get; set; }

        public AboutAPIResource(Func<IList<IDefaultResource>> defaultResourcesProvider)
        {
            _defaultResourcesProvider = defaultResourcesProvider;
        }

        public static void Initialize(RESTEngineConfiguration restEngineConfiguration)
        {
            ServerRootPath = restEngineConfiguration.ServerRootPath;
            ParsedMethods = new ReadOnlyCollection<ParsedMethod>(restEngineConfiguration.ParsedMethods.Methods);
        }

        /// <summary>
        /// Only public parsed methods are passed on, together with a predicate that picks out
        /// methods declared on this class; extended, method and format are forwarded unchanged.
        /// </summary>
        public List<string> GetDescription(bool extended = false, string method = null, string format = null)
        {
            return AboutAPIEndpointUtil.FormatReponse(
                ParsedMethods.Where(x => x.IsPublic),
                ServerRootPath,
                parsedMethod => parsedMethod.Method.DeclaringType == typeof(AboutAPIResource),
                extended,
                method,
                format);
        }

        public Dictionary<string, object> GetAllDefaults(bool listEntries = true)
        {
            // Providers are visited in order of their CLR type name, and each result is keyed by
            // the registry's resource name for the returned object's runtime type. Two defaults
            // with the same resource name make ToDictionary throw ArgumentException.
            return _defaultResourcesProvider().OrderBy(defaultResource => defaultResource.GetType().Name)
                .Select(defaultResource => defaultResource.GetDefaultDynamic(listEntries))
                .ToDictionary(x => ModelRegistry.LookupResourceFullName(x.GetType()), CreateWrapper);
        }

        private static object CreateWrapper(object entity)
        {
            // Closes the generic wrapper over the entity's runtime type, so a Foo entity yields a
            // DefaultEntityWrapper<Foo> rather than a wrapper of object.
            return Activator.CreateInstance(typeof(DefaultEntityWrapper<>).MakeGenericType(entity.GetType()), entity);
        }

        public List<string> GetRelations()
        {
            // Sorting uses the CLR name of the source type and then the property name, not the
            // rendered resource and public property names.
            return ModelRegistry.LookupRelations(null, ModelRelationDirection.Both, ModelRelationKind.FromTypeToTypeProperty,
                    ModelRelationPlurality.Any, ModelRelationOptionality.Any)
                .OrderBy(relation => relation.Type.Name)
                .ThenBy(relation => relation.RelatedByPropertyName)
                .Select(
                    relation =>
                        $"{ModelRegistry.LookupResourceFullName(relation.Type)}.{ModelRegistry.LookupPropertyPublicName(relation.Type, relation.RelatedByPropertyName)} > {ModelRegistry.LookupResourceFullName(relation.RelatedToType)}")
                .ToList();
        }

        public Dictionary<string, EnumDescription> GetEnumDescriptions()
        {
            // Enum properties of all model interfaces and classes are grouped by enum type and
            // keyed by the enum's simple name, so two same-named enums from different namespaces
            // make ToDictionary throw. Values are read as int, so a value 3 named Open renders as
            // "3: Open", and an enum with another underlying type fails the cast.
            return ModelRegistry.ModelInterfaces.Concat(ModelRegistry.ModelClasses).SelectMany(type => ReflectionSupport.GetProperties(type).Where(x => x.PropertyType.IsEnum), (type, enumProperty) => enumProperty)
                .GroupBy(x => x.PropertyType, (type, properties) => new
                {
                    Type = type,
                    Usages = properties.Select(enumProperty => $"{enumProperty.DeclaringType.GetPrettyName()}.{enumProperty.Name}").Distinct()
                })
                .ToDictionary(x => x.Type.Name, x => new EnumDescription
                {
                    Values = Enum.GetValues(x.Type).Cast<int>().Select(v => $"{v.AsInvariant()}: {Enum.GetName(x.Type, v)}").ToArray(),
                    Usages = x.Usages.ToArray()
                });
        }
    }
}
