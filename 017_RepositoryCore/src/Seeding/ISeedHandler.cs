/*
 * Declares seed handler setup from a system rule handler, a root admin setup and a flag, plus
 * calls that add default apps and extension templates.
 */
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;

namespace Repository.Core.Seeding
{
    public interface ISeedHandler
    {
        void AddDefaultApplications();
        void AddDefaultExtensionTemplates();
        void Initialize( ISystemRuleHandler systemRuleHandler, IRootAdminSetup rootAdminSetup, bool rootAdmin);
    }
}
