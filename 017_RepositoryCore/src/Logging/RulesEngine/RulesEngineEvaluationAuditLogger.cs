using System;
using System.Collections.Generic;
using Garvovex.RulesEngine.DataContracts;
using Garvovex.Sense.Logging;

namespace Repository.Core.Logging.RulesEngine
{
    /// <summary>
    /// RulesEngineEvaluationAuditLogger write logs for the rule engine evaluations to correct logging facility with correct log level.
    /// </summary>
    internal class RulesEngineEvaluationAuditLogger : IRulesEngineEvaluationAuditLogger
    {
        /// <summary>
        /// Expected to be the RuleEvaluationAudit logger.
        /// </summary>
        private readonly IQSLog _log;

        public RulesEngineEvaluationAuditLogger(IQSLog log)
        {
            _log = log;
        }
        
        /// <summary>
        /// Logs the specified trace value, rule engine evaluation result, pre-parsed condition, global objects, global types and message.
        /// </summary>
        public void Log(string traceValue, RulesEngineEvaluationResult result, string preParsedCondition, Dictionary<string, object> globals, Dictionary<string, Type> globalTypes, string message)
        {
            // Nothing is built unless Info is enabled.
            if (_log.IsInfoEnabled)
            {
                var rulesEngineRuleAuditLogData = new RuleEvaluationAuditLogData(traceValue, result, preParsedCondition, globals, globalTypes);
                // The message argument is ignored, so every entry carries the fixed text "Rule
                // evaluation".
                _log.Info(rulesEngineRuleAuditLogData, "Rule evaluation");
            }
        }
    }
}
