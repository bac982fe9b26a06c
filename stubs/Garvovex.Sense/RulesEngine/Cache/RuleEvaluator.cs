// Stand-in for the maker's rule evaluation (part of Garvovex.RulesEngine): walks a parse tree over the globals.
// A path gives a list of values (a collection property gives all its elements, a missing reference none); a
// comparison holds when any value on the left compares equal (like, matches) to any value on the right, and !=
// is the negation of =. Only [SecurityAccessible] properties are read, plus id, resourcetype, @customproperty and
// user attributes. References are reloaded through the settings' resource object fetcher when there is one.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing;
using Garvovex.RulesEngine.RuleParsing.Parsetree;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Garvovex.RulesEngine.Cache
{
    internal sealed class RuleEvaluationException : Exception
    {
        public RuleEvaluationException(string message, int position, Exception inner = null) : base(message, inner)
        {
            Position = position;
        }

        public int Position { get; }
    }

    internal sealed class RuleEvaluator
    {
        private const int MaxPrivilegeDepth = 8;
        private static readonly ConcurrentDictionary<Tuple<Type, string>, PropertyInfo> AccessibleProperties = new ConcurrentDictionary<Tuple<Type, string>, PropertyInfo>();

        private readonly RuleEngine _engine;
        private readonly IRuleRepository _ruleRepository;
        private readonly RulesEngineContextSettings _settings;
        private readonly Dictionary<string, object> _globals;
        private readonly bool _softEval;
        private readonly int _depth;
        private readonly bool _matchesCaseSensitive;

        public RuleEvaluator(RuleEngine engine, IRuleRepository ruleRepository, RulesEngineContextSettings settings,
            Dictionary<string, object> globals, bool softEval, int depth, bool matchesCaseSensitive)
        {
            _engine = engine;
            _ruleRepository = ruleRepository;
            _settings = settings;
            _globals = globals;
            _softEval = softEval;
            _depth = depth;
            _matchesCaseSensitive = matchesCaseSensitive;
        }

        /// <summary>The rule context bits of the request ("@context"), 0 when not given.</summary>
        public static long Context(Dictionary<string, object> globals)
        {
            return globals.TryGetValue(GlobalsCreator.ContextGlobal, out var context) && context != null ? Convert.ToInt64(context, CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>An empty condition always holds.</summary>
        public bool Evaluate(RuleNode node)
        {
            switch (node)
            {
                case null:
                    return true;
                case LogicalNode logical:
                    return logical.IsAnd
                        ? Evaluate(logical.Left) && Evaluate(logical.Right)
                        : Evaluate(logical.Left) || Evaluate(logical.Right);
                case NotNode not:
                    return !Evaluate(not.Operand);
                case ComparisonNode comparison:
                    return Compare(comparison);
                case OperandNode operand:
                    return Values(operand).Any(IsTrue);
                default:
                    throw new RuleEvaluationException("Unknown rule element", node.Position);
            }
        }

        private bool Compare(ComparisonNode comparison)
        {
            var left = Values(comparison.Left);
            var right = Values(comparison.Right);
            switch (comparison.Operator)
            {
                case "=":
                    return left.Any(l => right.Any(r => AreEqual(l, r)));
                case "!=":
                    return !left.Any(l => right.Any(r => AreEqual(l, r)));
                case "like":
                    return left.Any(l => right.Any(r => ResourceKey.WildcardMatches(AsString(r), AsString(l))));
                case "matches":
                    var options = RegexOptions.CultureInvariant | (_matchesCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
                    try
                    {
                        return left.Any(l => right.Any(r => Regex.IsMatch(AsString(l), "^(?:" + AsString(r) + ")$", options)));
                    }
                    catch (ArgumentException e)
                    {
                        throw new RuleEvaluationException("Invalid pattern after 'matches': " + e.Message, comparison.Right.Position, e);
                    }
                default:
                    throw new RuleEvaluationException("Unknown operator " + comparison.Operator, comparison.Position);
            }
        }

        private List<object> Values(OperandNode operand)
        {
            if (operand is ConstantNode constant)
                return new List<object> { constant.Value };

            var path = (PathNode)operand;
            var head = path.Segments[0];
            if (head.Arguments != null)
                throw new RuleEvaluationException("The function " + head.Name + " needs an object, as in user." + head, head.Position);
            var global = _globals.FirstOrDefault(g => string.Equals(g.Key, head.Name, StringComparison.OrdinalIgnoreCase));
            if (global.Key == null)
                throw new RuleEvaluationException("Unknown name '" + head.Name + "'", head.Position);

            var values = Flatten(global.Value).ToList();
            foreach (var segment in path.Segments.Skip(1))
            {
                values = segment.Arguments != null
                    ? Call(segment, values)
                    : values.SelectMany(value => segment.IsCustomProperty ? CustomPropertyValues(value, segment) : PropertyValues(value, segment)).ToList();
            }
            return values;
        }

        private List<object> Call(PathSegment function, List<object> values)
        {
            switch (function.Name.ToLowerInvariant())
            {
                case "isanonymous":
                    return new List<object> { values.OfType<IRulesEngineUser>().Any(user => CallContextExtensions.IsAnonymousUser(user.UserDirectory, user.UserId)) };
                case "isowned":
                    return new List<object> { values.Any(value => value is IOwnedResourceObject) };
                case "empty":
                    return new List<object> { values.Count == 0 };
                case "hasprivilege":
                    if (function.Arguments.Count != 1)
                        throw new RuleEvaluationException("HasPrivilege takes one action name", function.Position);
                    var actions = Values(function.Arguments[0]).Select(AsString).ToList();
                    return new List<object> { values.OfType<IResourceObject>().Any(value => actions.Any(action => HasPrivilege(value, action, function.Position))) };
                default:
                    throw new RuleEvaluationException("Unknown function " + function.Name + "()", function.Position);
            }
        }

        /// <summary>Whether the rules of this category give the subject the named action on the object.</summary>
        private bool HasPrivilege(IResourceObject resource, string actionName, int position)
        {
            var action = _settings.ActionMap?.FirstOrDefault(a => string.Equals(a.Key, actionName, StringComparison.OrdinalIgnoreCase)) ?? default;
            if (action.Key == null)
                throw new RuleEvaluationException("Unknown action '" + actionName + "'", position);
            if (_depth >= MaxPrivilegeDepth)
                throw new RuleEvaluationException("HasPrivilege nested too deeply", position);

            var globals = new Dictionary<string, object>(_globals) { [GlobalsCreator.ResourceGlobal] = resource };
            var resourceKey = ResourceKey.GetResourceKey(resource, _settings.ModelRegistry);
            return _ruleRepository.GetRulesForEvaluation(resourceKey, action.Value, _settings.Category, false, Context(_globals))
                .Any(rule => _engine.Evaluate(_settings, globals, rule, _softEval, _depth + 1).Allowed);
        }

        private IEnumerable<object> PropertyValues(object value, PathSegment segment)
        {
            var name = segment.Name;
            if (string.Equals(name, "id", StringComparison.OrdinalIgnoreCase) && value is IResourceObject resourceObject)
                return new object[] { resourceObject.ID };
            if (string.Equals(name, "resourcetype", StringComparison.OrdinalIgnoreCase))
                return new object[] { _settings.ModelRegistry?.LookupResourceFullName(ModelType(value)) ?? ModelType(value).Name };

            var property = AccessibleProperty(value.GetType(), name);
            if (property != null)
                return Flatten(property.GetValue(value)).Select(item => Fetch(item, segment.Position)).ToList();
            if (string.Equals(name, GlobalsCreator.EnvironmentGlobal, StringComparison.OrdinalIgnoreCase) &&
                _globals.TryGetValue(GlobalsCreator.EnvironmentGlobal, out var environment))
                return Flatten(environment);
            if (value is IEnvironment env)
                return Flatten(env.GetTransientAttribute(name));
            if (TryAttributeValues(value, name, out var attributeValues))
                return attributeValues;
            throw new RuleEvaluationException("'" + name + "' is no property rules can read on " + ModelType(value).Name, segment.Position);
        }

        /// <summary>resource.@name: the values of the custom property of that name (for users also attributes of type @name).</summary>
        private IEnumerable<object> CustomPropertyValues(object value, PathSegment segment)
        {
            var customProperties = value.GetType().GetProperty("CustomProperties")?.GetValue(value) as IEnumerable;
            var found = TryAttributeValues(value, "@" + segment.Name, out var attributeValues);
            if (customProperties == null && !found)
                throw new RuleEvaluationException("'" + ModelType(value).Name + "' has no custom properties", segment.Position);

            var result = new List<object>(attributeValues ?? Enumerable.Empty<object>());
            foreach (var customProperty in customProperties ?? new object[0])
            {
                var definition = Read(customProperty, "Definition");
                var definitionName = Read(definition, "Name") as string;
                if (definitionName == null && definition != null)
                    definitionName = Read(Fetch(definition, segment.Position), "Name") as string;
                if (string.Equals(definitionName, segment.Name, StringComparison.OrdinalIgnoreCase))
                    result.AddRange(Flatten(Read(customProperty, "Value")));
            }
            return result;
        }

        /// <summary>User attributes: the AttributeValue of each item in Attributes whose AttributeType is the name.</summary>
        private static bool TryAttributeValues(object value, string name, out IEnumerable<object> values)
        {
            values = null;
            if (!(value.GetType().GetProperty("Attributes")?.GetValue(value) is IEnumerable attributes) || value is string)
                return false;
            values = attributes.Cast<object>()
                .Where(attribute => string.Equals(Read(attribute, "AttributeType") as string, name, StringComparison.OrdinalIgnoreCase))
                .Select(attribute => Read(attribute, "AttributeValue"))
                .Where(attributeValue => attributeValue != null)
                .ToList();
            return true;
        }

        private static object Read(object value, string propertyName)
        {
            return value?.GetType().GetProperty(propertyName)?.GetValue(value);
        }

        /// <summary>The [SecurityAccessible] property whose data member name or property name is the name (any case).</summary>
        private static PropertyInfo AccessibleProperty(Type type, string name)
        {
            return AccessibleProperties.GetOrAdd(Tuple.Create(type, name.ToLowerInvariant()), key => type.GetProperties()
                .Where(p => p.GetIndexParameters().Length == 0 && Attribute.IsDefined(p, typeof(SecurityAccessibleAttribute), true))
                .OrderBy(p => p.DeclaringType == type ? 0 : 1)
                .FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) ||
                                     string.Equals(p.GetCustomAttribute<DataMemberAttribute>(true)?.Name, name, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>The whole object behind a reference, from the fetcher; with soft evaluation a failing fetch keeps the reference as it is.</summary>
        private object Fetch(object value, int position)
        {
            var fetcher = _settings.ResourceObjectFetcher;
            if (fetcher == null || !(value is IResourceObject reference))
                return value;
            try
            {
                return fetcher.FetchResourceObject(ModelType(value), reference.ID) ?? value;
            }
            catch (Exception e) when (_softEval)
            {
                return value;
            }
            catch (Exception e)
            {
                throw new RuleEvaluationException("Could not load " + ModelType(value).Name + " " + reference.ID + ": " + e.Message, position, e);
            }
        }

        /// <summary>The model type behind an Entity Framework proxy.</summary>
        private static Type ModelType(object value)
        {
            var type = value.GetType();
            return type.Namespace == "System.Data.Entity.DynamicProxies" && type.BaseType != null ? type.BaseType : type;
        }

        private static IEnumerable<object> Flatten(object value)
        {
            if (value == null)
                return Enumerable.Empty<object>();
            if (value is IEnumerable enumerable && !(value is string))
                return enumerable.Cast<object>().Where(item => item != null).ToList();
            return new[] { value };
        }

        private static bool IsTrue(object value)
        {
            return value is bool b ? b : string.Equals(AsString(value), "true", StringComparison.OrdinalIgnoreCase);
        }

        private static bool AreEqual(object left, object right)
        {
            if (left is IResourceObject l && right is IResourceObject r)
                return l.ID == r.ID;
            return string.Equals(AsString(left is IResourceObject lo ? lo.ID : left), AsString(right is IResourceObject ro ? ro.ID : right), StringComparison.OrdinalIgnoreCase);
        }

        private static string AsString(object value)
        {
            switch (value)
            {
                case null: return string.Empty;
                case bool b: return b ? "true" : "false";
                case IFormattable formattable: return formattable.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }
    }
}
