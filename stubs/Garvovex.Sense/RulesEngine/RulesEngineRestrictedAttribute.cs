// Stand-in for the maker's Garvovex.RulesEngine.RulesEngineRestrictedAttribute: on a property, names the rule
// contexts (for example only security rules) in which rules may read it.
using System;

namespace Garvovex.RulesEngine
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class RulesEngineRestrictedAttribute : Attribute
    {
        public RulesEngineRestrictedAttribute(params string[] allowedContexts)
        {
            AllowedContexts = allowedContexts ?? new string[0];
        }

        public string[] AllowedContexts { get; }
    }
}
