/*
 * Copies the rule-trace flag from changed repository service settings into the shared setting that
 * turns evaluation audit logging on or off.
 */
using Repository.Domain.Model;

namespace Repository.Core.Security.RulesEngine
{
    internal class RuleAuditLogSettingListener : IRuleAuditLogSettingListener
    {
        private readonly IRulesEngineAuditLogSetting _ruleEngineConfiguration;

        public RuleAuditLogSettingListener(IRulesEngineAuditLogSetting ruleEngineConfiguration)
        {
            _ruleEngineConfiguration = ruleEngineConfiguration;
        }

        public void SettingsChanged(RepositoryServiceSettings settings)
        {
            // A null notification is ignored, so the previous logging state stays in effect.
            if (settings == null)
            {
                return;
            }
            _ruleEngineConfiguration.IsEvaluationAuditLoggingOn = settings.UseRuleTrace;
        }
    }
}
