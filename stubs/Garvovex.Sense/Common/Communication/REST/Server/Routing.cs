// Stand-in for the maker's REST framework: the route table of a REST engine. Mapping a resource type reads the
// RESTMethod attributes of its methods (an interface with its base interfaces, or a class's static methods) into
// ParsedMethods: base path + mapped path + URITemplate, with {x} placeholders in path and query.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Garvovex.Sense.Common.Communication.REST.Server
{
    public class RESTEngineConfiguration
    {
        public RESTEngineConfiguration(string serverRootPath)
        {
            ServerRootPath = serverRootPath;
            ParsedMethods = new ParsedMethods();
            Routes = new RouteContainer(ParsedMethods);
        }

        /// <summary>The engine's base path, e.g. "/qrs".</summary>
        public string ServerRootPath { get; }
        public RouteContainer Routes { get; }
        public ParsedMethods ParsedMethods { get; }
        /// <summary>Asked before each call; a method it refuses answers 404.</summary>
        public IMethodLimiter MethodLimiter { get; set; }
    }

    public interface IMethodLimiter
    {
        bool IsMethodAvailable(ParsedRequest request);
    }

    public class RouteContainer
    {
        private readonly ParsedMethods _parsedMethods;
        private readonly Dictionary<Type, string> _mappings = new Dictionary<Type, string>();

        public RouteContainer(ParsedMethods parsedMethods)
        {
            _parsedMethods = parsedMethods;
        }

        /// <summary>Each mapped resource type with its sub-path.</summary>
        public IDictionary<Type, string> Mappings => _mappings;

        public void Map<T>(string path)
        {
            Map(typeof(T), path);
        }

        public void Map(Type resourceType, string path)
        {
            var rootPath = ParsedMethod.NormalizePath(path);
            lock (_parsedMethods.Methods)
            {
                if (_mappings.ContainsKey(resourceType))
                {
                    _parsedMethods.Methods.RemoveAll(m => m.ResourceType == resourceType);
                }
                _mappings[resourceType] = rootPath;

                var methods = resourceType.IsInterface
                    ? new[] { resourceType }.Concat(resourceType.GetInterfaces()).SelectMany(t => t.GetMethods())
                    : resourceType.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
                foreach (var method in methods)
                {
                    var attribute = method.GetCustomAttribute<RESTMethodAttribute>();
                    if (attribute != null)
                    {
                        _parsedMethods.Methods.Add(new ParsedMethod(resourceType, rootPath, method, attribute));
                    }
                }
            }
        }
    }

    public class ParsedMethods
    {
        public List<ParsedMethod> Methods { get; } = new List<ParsedMethod>();
    }

    public class PathPart
    {
        public PathPart(string value)
        {
            IsParameter = value.Length > 2 && value[0] == '{' && value[value.Length - 1] == '}';
            Value = IsParameter ? value.Substring(1, value.Length - 2) : value;
        }

        /// <summary>The literal segment, or the parameter name of a {x} segment.</summary>
        public string Value { get; }
        public bool IsParameter { get; }
    }

    public class ParsedMethod
    {
        public ParsedMethod(Type resourceType, string rootPath, MethodInfo method, RESTMethodAttribute attribute)
        {
            ResourceType = resourceType;
            RootPath = rootPath;
            Method = method;
            Attribute = attribute;
            URITemplate = attribute.URITemplate ?? string.Empty;

            var query = URITemplate.IndexOf('?');
            var templatePath = query >= 0 ? URITemplate.Substring(0, query) : URITemplate;
            PathParts = (rootPath + NormalizePath(templatePath)).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(p => new PathPart(p)).ToList();
            QueryParameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (query >= 0)
            {
                foreach (var pair in URITemplate.Substring(query + 1).Split('&'))
                {
                    var separator = pair.IndexOf('=');
                    if (separator > 0)
                    {
                        QueryParameters[pair.Substring(0, separator)] = new PathPart(pair.Substring(separator + 1)).Value;
                    }
                }
            }
        }

        public Type ResourceType { get; }
        /// <summary>The sub-path the resource type is mapped on, e.g. "/app" ("" for none).</summary>
        public string RootPath { get; }
        public MethodInfo Method { get; }
        public RESTMethodAttribute Attribute { get; }
        public string URITemplate { get; }
        public HTTPMethod HTTPMethod => Attribute.Method;
        public bool IsPublic => Attribute.Public;
        public string ID => Attribute.ID;
        /// <summary>Segments of mapped path plus template path.</summary>
        public IList<PathPart> PathParts { get; }
        /// <summary>Query key to parameter name, from the template's "?key={name}" pairs.</summary>
        public IDictionary<string, string> QueryParameters { get; }

        /// <summary>The route as written: "/app/{id}?privileges={appendPrivileges}" (without the base path).</summary>
        public string Route => "/" + string.Join("/", PathParts.Select(p => p.IsParameter ? "{" + p.Value + "}" : p.Value))
                               + (QueryParameters.Count == 0 ? string.Empty : "?" + string.Join("&", QueryParameters.Select(q => q.Key + "={" + q.Value + "}")));

        internal static string NormalizePath(string path)
        {
            var trimmed = (path ?? string.Empty).Trim().Trim('/');
            return trimmed.Length == 0 ? string.Empty : "/" + trimmed;
        }

        /// <summary>
        /// Matches request path segments (below the base path); returns the placeholder values, or null. The score
        /// ranks literal segments above placeholders, segment by segment.
        /// </summary>
        internal Dictionary<string, string> Match(string[] segments, out string score)
        {
            score = null;
            if (segments.Length != PathParts.Count) return null;
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var rank = new char[segments.Length];
            for (var i = 0; i < segments.Length; i++)
            {
                var part = PathParts[i];
                if (part.IsParameter)
                {
                    values[part.Value] = segments[i];
                    rank[i] = '1';
                }
                else if (string.Equals(part.Value, segments[i], StringComparison.OrdinalIgnoreCase))
                {
                    rank[i] = '2';
                }
                else
                {
                    return null;
                }
            }
            score = new string(rank);
            return values;
        }
    }

    /// <summary>A request matched to its method: what the method limiter and the contract resolver factory see.</summary>
    public class ParsedRequest
    {
        public ParsedRequest(ParsedMethod parsedMethod, IDictionary<string, string> pathValues, Garvovex.Sense.Common.Communication.Server.IHttpListenerRequestWrapper request)
        {
            ParsedMethod = parsedMethod;
            PathValues = pathValues;
            Request = request;
        }

        public ParsedMethod ParsedMethod { get; }
        public MethodInfo Method => ParsedMethod.Method;
        public HTTPMethod HTTPMethod => ParsedMethod.HTTPMethod;
        /// <summary>The method's URITemplate without its leading '/', as the contract resolver factory compares it.</summary>
        public string URITemplate => ParsedMethod.URITemplate.TrimStart('/');
        public IDictionary<string, string> PathValues { get; }
        public Garvovex.Sense.Common.Communication.Server.IHttpListenerRequestWrapper Request { get; }
        /// <summary>The JSON request body once read.</summary>
        public string Body { get; internal set; }
    }
}
