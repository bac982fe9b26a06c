// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Reflection.AboutAPIEndpointUtil: the text of the
// about/api/description endpoint, one line per REST method ("GET /qrs/app/{id}?privileges={appendPrivileges}").
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Newtonsoft.Json;

namespace Garvovex.Sense.ExtendedFramework.Reflection
{
    public static class AboutAPIEndpointUtil
    {
        /// <summary>
        /// Lists the methods under the server root path. Methods the predicate picks (the about API's own and debug
        /// ones) are listed only when extended; extended lines also name the body parameter and the result type.
        /// method keeps one HTTP method; format "json" gives each line as a JSON object.
        /// </summary>
        public static List<string> FormatReponse(IEnumerable<ParsedMethod> parsedMethods, string serverRootPath, Func<ParsedMethod, bool> extendedOnly,
            bool extended = false, string method = null, string format = null)
        {
            var json = string.Equals(format, "json", StringComparison.OrdinalIgnoreCase);
            return parsedMethods
                .Where(m => extended || extendedOnly == null || !extendedOnly(m))
                .Where(m => string.IsNullOrEmpty(method) || string.Equals(m.HTTPMethod.ToString(), method, StringComparison.OrdinalIgnoreCase))
                .Select(m => new
                {
                    Method = m.HTTPMethod.ToString().ToUpperInvariant(),
                    Path = (serverRootPath ?? string.Empty).TrimEnd('/') + m.Route,
                    Body = m.Attribute.BodyParameter == null ? null : (m.Attribute.BodyIsFile ? "file" : m.Method.GetParameters().FirstOrDefault(p => p.Name == m.Attribute.BodyParameter)?.ParameterType.GetPrettyName()),
                    Returns = m.Attribute.ResponseIsFile ? "file" : m.Method.ReturnType.GetPrettyName()
                })
                .OrderBy(m => m.Path, StringComparer.OrdinalIgnoreCase)
                .ThenBy(m => m.Method, StringComparer.Ordinal)
                .Select(m => json
                    ? JsonConvert.SerializeObject(extended ? (object)m : new { m.Method, m.Path })
                    : m.Method + " " + m.Path + (extended ? (m.Body != null ? " body: " + m.Body : string.Empty) + " returns: " + m.Returns : string.Empty))
                .ToList();
        }

        public static string GetPrettyName(this Type type)
        {
            if (!type.IsGenericType) return type == typeof(void) ? "void" : type.Name;
            var name = type.Name.Substring(0, type.Name.IndexOf('`'));
            return name + "<" + string.Join(", ", type.GetGenericArguments().Select(GetPrettyName)) + ">";
        }
    }
}
