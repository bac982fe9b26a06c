using System;
using System.Collections.Generic;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Logging;

namespace Repository.Core.Logging.RulesEngine
{
    /// <summary>
    /// RulesEngineColumnFilterLogger write logs for the rule engine column filter to correct logging facility with correct log level.
    /// </summary>
    internal class RulesEngineFilterAuditLogger : IRulesEngineFilterAuditLogger
    {
        /// <summary>
        /// Expected to be the RuleFilterAudit logger supplied by RulesEngineLogManager.
        /// </summary>
        private readonly IQSLog _log;

        public RulesEngineFilterAuditLogger(IQSLog log)
        {
            _log = log;
        }

        /// <summary>
        /// Logs the specified message, traceValue, filter, globals, preParsedCondition, rule, resourceType, action and context.
        /// </summary>
        /// <param name="traceValue"></param>
        /// <param name="filter"></param>
        /// <param name="globals"></param>
        /// <param name="preParsedCondition"></param>
        /// <param name="rule"></param>
        /// <param name="resourceType"></param>
        /// <param name="action"></param>
        /// <param name="context"></param>
        /// <param name="message"></param>
        public void Log(string traceValue, string filter, Dictionary<string, object> globals, string preParsedCondition, IRulesEngineRule rule, Type resourceType, string action, long context, string message)
        {
            // Checked first so the audit data is built only when Info is enabled; audit entries
            // are only ever written at Info.
            if (_log.IsInfoEnabled)
            {
                // The single condition and single rule are wrapped in one-element arrays to reuse
                // the multi-rule log data.
                var rulesEngineRuleAuditLogData =
                    new RuleFilterAuditLogData(traceValue, filter, globals, new[] {preParsedCondition}, new[] {rule}, resourceType, action, context);
                _log.Info(rulesEngineRuleAuditLogData, message);
            }
        }

        /// <summary>
        /// Logs the specified trace value, filter, globals, preParsedConditions, rules, resourceType, action, context and message.
        /// </summary>
        /// <param name="traceValue"></param>
        /// <param name="filter"></param>
        /// <param name="globals"></param>
        /// <param name="preParsedConditions"></param>
        /// <param name="rules"></param>
        /// <param name="resourceType"></param>
        /// <param name="action"></param>
        /// <param name="context"></param>
        /// <param name="message"></param>
        public void Log(string traceValue, string filter, Dictionary<string, object> globals, IEnumerable<string> preParsedConditions, IEnumerable<IRulesEngineRule> rules, Type resourceType, string action, long context, string message)
        {
            // Same Info guard as the single-rule overload.
            if (_log.IsInfoEnabled)
            {
                var rulesEngineRuleAuditLogData =
                    new RuleFilterAuditLogData(traceValue, filter, globals, preParsedConditions, rules, resourceType, action, context);
                _log.Info(rulesEngineRuleAuditLogData, message);
            }
        }
    }
}
