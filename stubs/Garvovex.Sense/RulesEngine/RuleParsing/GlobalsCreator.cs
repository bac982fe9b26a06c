// Stand-in for the maker's Garvovex.RulesEngine.RuleParsing.GlobalsCreator: the named objects a rule reads.
using System.Collections.Generic;
using Garvovex.RulesEngine.Interfaces;

namespace Garvovex.RulesEngine.RuleParsing
{
    public static class GlobalsCreator
    {
        public const string EnvironmentGlobal = "environment";
        public const string ResourceGlobal = "resource";
        public const string ContextGlobal = "@context";

        /// <summary>
        /// The subject under its configured name (user, node, subject), the environment, the resource and the rule
        /// context bits.
        /// </summary>
        public static Dictionary<string, object> Create(string subjectName, object subject, IEnvironment environment, IResourceObject resource, long context)
        {
            return new Dictionary<string, object>
            {
                { subjectName, subject },
                { EnvironmentGlobal, environment },
                { ResourceGlobal, resource },
                { ContextGlobal, context }
            };
        }
    }
}
