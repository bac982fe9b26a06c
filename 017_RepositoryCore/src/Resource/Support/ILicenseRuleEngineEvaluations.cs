/*
 * Exposes license rule outcomes as pairs of flags, one for whether an action is allowed and one
 * for whether it was evaluated, plus the consumable login and analyzer time access types.
 */
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface ILicenseRuleEngineEvaluations
    {
        /// <summary>
        /// Read each Allowed flag together with its Evaluated partner, because false on its own
        /// does not show whether evaluation took place.
        /// </summary>
        bool AssignUserAccessAllowed { get; }
        bool AssignUserAccessEvaluated { get; }
        bool ConsumeLoginAccessAllowed { get; }
        bool ConsumeLoginAccessEvaluated { get; }

        bool AssignProfessionalAllowed { get; }
        bool AssignProfessionalEvaluated { get; }

        bool AssignAnalyzerAllowed { get; }
        bool AssignAnalyzerEvaluated { get; }

        bool ConsumeAnalyzerTimeAllowed { get; }
        bool ConsumeAnalyzerTimeEvaluated { get; }

        LicenseLoginAccessType ConsumableLoginAccess { get; }
        LicenseAnalyzerTimeAccessType ConsumableAnalyzerTime { get; }
    }
}
