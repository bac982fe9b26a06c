/*
 * Hands out the three rules engine loggers (system, evaluation audit and filter audit), each for
 * the type it logs from.
 */
using Garvovex.Sense.Logging;

namespace Repository.Core.Logging.RulesEngine
{
    public interface IRulesEngineLogManager
    {
        IRulesEngineSystemLogger GetSystemLogger(System.Type typeToLogFrom);
        IRulesEngineEvaluationAuditLogger GetRulesEvaluationAuditLogger(System.Type typeToLogFrom);
        IRulesEngineFilterAuditLogger GetRulesEngineFilterAuditLogger(System.Type typeToLogFrom);
    }
}
