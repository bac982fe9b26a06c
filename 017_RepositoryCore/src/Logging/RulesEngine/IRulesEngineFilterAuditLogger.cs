/*
 * Declares the audit log for rules engine filtering; both overloads take the same trace value,
 * filter, globals, resource type, action, context and message.
 */
using System;
using System.Collections.Generic;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Logging;

namespace Repository.Core.Logging.RulesEngine
{
    public interface IRulesEngineFilterAuditLogger
    {
        void Log(string traceValue, string filter, Dictionary<string, object> globals, string preParsedCondition, IRulesEngineRule rule, Type resourceType, string action, long context, string message);
        /// <summary>
        /// Takes many pre-parsed conditions and rules where the other overload takes one of each.
        /// </summary>
        void Log(string traceValue, string filter, Dictionary<string, object> globals, IEnumerable<string> preParsedConditions, IEnumerable<IRulesEngineRule> rules, Type resourceType, string action, long context, string message);
    }
}
