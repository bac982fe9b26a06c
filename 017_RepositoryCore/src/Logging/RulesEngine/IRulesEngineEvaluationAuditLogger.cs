/*
 * Declares the audit log entry for one rules engine evaluation: trace value, result, condition as
 * given, global values with their types, and message.
 */
using System;
using System.Collections.Generic;
using Garvovex.RulesEngine.DataContracts;
using Garvovex.Sense.Logging;

namespace Repository.Core.Logging.RulesEngine
{
    public interface IRulesEngineEvaluationAuditLogger
    {
        void Log(string traceValue, RulesEngineEvaluationResult result, string preParsedCondition, Dictionary<string, object> globals, Dictionary<string, Type> globalTypes, string message);
    }
}
