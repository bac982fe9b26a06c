// Stand-in for the maker's Garvovex.RulesEngine.RuleParsing.ResourceKey: the "<resource type>_<id>" key that rule
// resource filters (App_*, Stream_<id>, *) are matched against.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Garvovex.RulesEngine.Interfaces;

namespace Garvovex.RulesEngine.RuleParsing
{
    public static class ResourceKey
    {
        public static string GetResourceTypeNamePoco(IModelRegistry modelRegistry, Type resourceType)
        {
            return modelRegistry.LookupResourceFullName(resourceType);
        }

        public static string GetResourceKey(IResourceObject resource, IModelRegistry modelRegistry)
        {
            return GetResourceKey(resource, GetResourceTypeNamePoco(modelRegistry, resource.GetType()));
        }

        public static string GetResourceKey(IResourceObject resource, string resourceTypeName)
        {
            return resourceTypeName + "_" + resource.ID;
        }

        /// <summary>
        /// A filter is a comma separated list of patterns in which * stands for any text; case is ignored. An empty
        /// filter matches nothing.
        /// </summary>
        public static bool FilterMatches(string resourceFilter, string resourceKey)
        {
            return !string.IsNullOrEmpty(resourceFilter) && resourceKey != null && resourceFilter
                .Split(',')
                .Select(pattern => pattern.Trim())
                .Where(pattern => pattern.Length > 0)
                .Any(pattern => WildcardMatches(pattern, resourceKey));
        }

        internal static bool WildcardMatches(string pattern, string value)
        {
            var regex = "^" + string.Join(".*", pattern.Split('*').Select(Regex.Escape)) + "$";
            return Regex.IsMatch(value, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        }
    }
}
