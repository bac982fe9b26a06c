/*
 * Declares a callback that receives RepositoryServiceSettings through SettingsChanged.
 */
using Repository.Domain.Model;

namespace Repository.Core.Security.RulesEngine
{
    public interface IRuleAuditLogSettingListener
    {
        void SettingsChanged(RepositoryServiceSettings settings);
    }
}
