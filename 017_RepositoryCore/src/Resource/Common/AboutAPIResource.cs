/*
 * Builds self-describing API data: endpoint descriptions, the default object of each resource,
 * model relations, and the enums used by model properties. The endpoint and default data come from
 * static properties set from outside. The relation and enum data come from ModelRegistry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Repository.Core.Repository.Common;
using Repository.Domain;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Common
{
    internal class AboutAPIResource : IAboutAPIResource
    {
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used in debug builds")]
        private readonly IDynamicModelRepository _dynamicModelRepository;

        public AboutAPIResource(IDynamicModelRepository dynamicModelRepository)
        {
            _dynamicModelRepository = dynamicModelRepository;
        }

        /// <summary>
        /// These three static properties have private getters and must be set before the instance
        /// methods that read them are called. Otherwise GetDescription or GetAllDefaults fails on a
        /// null.
        /// </summary>
        public static string ServerRootPath { private get; set; }
        public static Type AboutAPIDefaultResourceType { private get; set; }
        public static ReadOnlyCollection<ParsedMethod> ParsedMethods { private get; set; }

        public List<string> GetDescription(bool extended = false, string method = null, string format = null)
        {
            // Only public parsed methods are listed. The predicate picks out methods declared on
            // this class or on any type named "DebugResource", and FormatReponse receives it
            // together with the extended, method and format options.
            return AboutAPIEndpointUtil.FormatReponse(ParsedMethods.Where(x => x.IsPublic), ServerRootPath,
                parsedMethod => parsedMethod.Method.DeclaringType != null && (parsedMethod.Method.DeclaringType == typeof(AboutAPIResource)
                                                                              || parsedMethod.Method.DeclaringType.Name == "DebugResource"),
                extended, method, format);
        }

        public Dictionary<string, object> GetAllDefaults(bool listEntries = true)
        {
            // Every public static method of the default type is invoked with listEntries as its
            // single argument. Each result is keyed by the resource name of its runtime type, so
            // two methods that return the same type cause ToDictionary to throw.
            return AboutAPIDefaultResourceType.GetMethods(BindingFlags.Static | BindingFlags.Public)
                .Select(x => x.Invoke(null, new object[] {listEntries}))
                .ToDictionary(x => ModelRegistry.LookupResourceFullName(x.GetType()), x => x);
        }

        public List<string> GetRelations()
        {
            // Relations are sorted by type name and then by property name. Each one becomes a line
            // of the form "Resource.publicProperty > RelatedResource".
            IEnumerable<string> descriptions = ModelRegistry.LookupRelations()
                .OrderBy(relation => relation.Type.Name)
                .ThenBy(relation => relation.RelatedByPropertyName)
                .Select(relation => ModelRegistry.LookupResourceFullName(relation.Type) + "." +
                                    ModelRegistry.LookupPropertyPublicName(relation.Type, relation.RelatedByPropertyName) +
                                    " > " + ModelRegistry.LookupResourceFullName(relation.RelatedToType)
                );
            return descriptions.ToList();
        }

        public Dictionary<string, EnumDescription> GetEnumDescriptions()
        {
            // Enum-typed properties from all model interfaces and classes are grouped by enum type
            // and keyed by the enum's short name, so two enums with the same name in different
            // namespaces would collide. Cast<int> assumes int-backed enums. A value 2 named X is
            // shown as "2: X", and each usage is listed as "DeclaringType.Property".
            return ModelRegistry.ModelInterfaces.Concat(ModelRegistry.ModelClasses)
                .SelectMany(type => ReflectionSupport.GetProperties(type).Where(x => x.PropertyType.IsEnum))
                .GroupBy(enumProperty => enumProperty.PropertyType)
                .ToDictionary(x => x.Key.Name, x => new EnumDescription()
                {
                    Values = Enum.GetValues(x.Key).Cast<int>().Select(v => v + ": " + Enum.GetName(x.Key, v)).ToArray(),
                    Usages = x.Select(enumProperty => enumProperty.DeclaringType.GetPrettyName() + "." + enumProperty.Name).ToArray()
                });
        }
    }
}
