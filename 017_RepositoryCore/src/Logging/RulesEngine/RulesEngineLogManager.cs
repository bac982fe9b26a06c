using Garvovex.Sense.Logging;

namespace Repository.Core.Logging.RulesEngine
{
    /// <summary>
    /// RulesEngineLogManager provides the logging facility for Rules Engine
    /// </summary>
    internal class RulesEngineLogManager : IRulesEngineLogManager
    {
        /// <summary>
        /// Each getter asks this manager for a logger on a fixed facility, which chooses the
        /// channel and the columns from the mapping.
        /// </summary>
        private readonly IQSLogManager _logManager;

        public RulesEngineLogManager(IQSLogManager logManager)
        {
            _logManager = logManager;
        }

        /// <summary>
        /// Gets the rules engine system logger from the provided type.
        /// </summary>
        /// <param name="typeToLogFrom">The type is passed to the logger.</param>
        /// <returns><see cref="IRulesEngineSystemLogger"/></returns>
        public IRulesEngineSystemLogger GetSystemLogger(System.Type typeToLogFrom)
        {
            var log = _logManager.GetLogger(Facility.RulesEngine, typeToLogFrom);
            // A new wrapper is made on every call; each one only keeps the logger.
            return new RulesEngineSystemLogger(log);
        }

        /// <summary>
        /// Gets the rules evaluation audit logger from the provided type.
        /// </summary>
        /// <param name="typeToLogFrom">The type is passed to the logger.</param>
        /// <returns><see cref="IRulesEngineEvaluationAuditLogger"/></returns>
        public IRulesEngineEvaluationAuditLogger GetRulesEvaluationAuditLogger(System.Type typeToLogFrom)
        {
            var log = _logManager.GetLogger(Facility.RuleEvaluationAudit, typeToLogFrom);
            return new RulesEngineEvaluationAuditLogger(log);
        }

        /// <summary>
        /// Gets the rules engine filter audit logger from the provided type.
        /// </summary>
        /// <param name="typeToLogFrom">The type is passed to the logger.</param>
        /// <returns><see cref="IRulesEngineFilterAuditLogger"/></returns>
        public IRulesEngineFilterAuditLogger GetRulesEngineFilterAuditLogger(System.Type typeToLogFrom)
        {
            var log = _logManager.GetLogger(Facility.RuleFilterAudit, typeToLogFrom);
            return new RulesEngineFilterAuditLogger(log);
        }
    }
}
